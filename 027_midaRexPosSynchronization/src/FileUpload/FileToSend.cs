/*
 * Immutable pair of a file's raw bytes and its upload name, with size taken from the byte array's
 * length.
 */
namespace midaRex.Pos.Synchronization.FileUpload
{
    public class FileToSend
    {
        public FileToSend(byte[] fileContent, string fileName)
        {
            FileContent = fileContent;
            FileName = fileName;
        }

        public byte[] FileContent { get; }

        public string FileName { get; }

        public int SizeInBytes => FileContent.Length;
    }
}
