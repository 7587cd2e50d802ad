namespace Loyalty.Common.ExternalStorage.Pos.Common
{
    /// <summary>
    /// A file a point of sale uploads to the external storage: its name and content.
    /// </summary>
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
