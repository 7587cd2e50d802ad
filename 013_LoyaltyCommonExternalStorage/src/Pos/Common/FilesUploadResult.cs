namespace Loyalty.Common.ExternalStorage.Pos.Common
{
    /// <summary>
    /// Download addresses of the files that were uploaded and a message for each that was not.
    /// </summary>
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
