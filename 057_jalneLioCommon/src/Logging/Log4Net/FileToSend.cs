/*
 * Pairs a file's bytes with its name, both fixed at construction, and derives the size from the
 * byte array's length on each read.
 */
using System;

namespace jalneLio.Common.Logging.Log4Net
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
        public Int32 SizeInBytes => FileContent.Length;
    }
}
