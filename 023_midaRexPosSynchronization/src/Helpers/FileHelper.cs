/*
 * Turns files on disk into FileToSend objects holding a name and bytes, either raw or compressed
 * into an in-memory zip, and zips a whole directory into an archive file.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Loyalty.Common.ExternalStorage.Pos.Common;
using zip = System.IO.Compression.ZipFile;

namespace midaRex.Pos.Synchronization.Helpers
{
    public static class FileHelper
    {      
        public static FileToSend GetFileToSendByPath(string filePath)
	    {
		    var name = Path.GetFileName(filePath);
		    return new FileToSend(File.ReadAllBytes(filePath), name);
	    }	   
        public static void ZipDirectory(string directoryPath, string name)
        {            
	        zip.CreateFromDirectory(directoryPath, name);
        }		
        public static FileToSend ReadAndZip(string filePath)
        {          
            // FileShare.ReadWrite lets the file be read while another handle still has it open for
            // writing.
            using (var fs = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var memoryStream = new MemoryStream())
            {
                // leaveOpen is true so the memory stream survives disposing the archive; that
                // disposal must come first, because the archive finishes writing on dispose,
                // before ToArray reads the stream.
                using (var archive = new ZipArchive(memoryStream, ZipArchiveMode.Create, true, Encoding.UTF8))
                using (var entryStream = archive.CreateEntry(Path.GetFileName(fs.Name) ?? "").Open())
                {
	                fs.CopyTo(entryStream);
                }
                return new FileToSend(memoryStream.ToArray(), Path.GetFileName(fs.Name) + ".zip");
            }
        }
    }
}
