/*
 * Outcome of a batch upload: request URIs of files that succeeded, and one message per failed
 * file.
 */
namespace midaRex.Pos.Synchronization.FileUpload
{
    public class FilesUploadResult
    {
        public FilesUploadResult(string[] paths, string[] errors)
        {
            Paths = paths;
            Errors = errors;
        }

        public string[] Paths { get; }

        public string[] Errors { get; }
    }
}
