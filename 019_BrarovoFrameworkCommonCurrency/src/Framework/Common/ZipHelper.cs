using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Brarovo.Framework.Common
{
    /// <summary>
    /// Adds files and data to a zip archive. Entry names use '/' whatever separator the caller
    /// joined them with.
    /// </summary>
    public static class ZipHelper
    {
        /// <summary>
        /// Adds each file as (folder in archive)/(file name).
        /// </summary>
        /// <param name="withoutChangingTime">true keeps the file's last write time on the entry;
        /// false stamps the entry with the time it was added.</param>
        public static void AddFiles(ZipArchive zipFile, IEnumerable<string> files, string pathInArchive,
            bool withoutChangingTime = false)
        {
            foreach (var file in files)
            {
                AddFile(zipFile, file, Path.Combine(pathInArchive, Path.GetFileName(file)), withoutChangingTime);
            }
        }

        /// <summary>
        /// Adds the file under its own name at the archive root. The file may be held open for
        /// writing by another writer, such as a log appender.
        /// </summary>
        public static void AddFile(ZipArchive zipFile, string file)
        {
            AddFile(zipFile, file, Path.GetFileName(file), withoutChangingTime: true);
        }

        public static void AddEntry(ZipArchive zipFile, string entryName, byte[] data)
        {
            var entry = zipFile.CreateEntry(ToEntryName(entryName));
            using (var entryStream = entry.Open())
            {
                entryStream.Write(data, 0, data.Length);
            }
        }

        private static void AddFile(ZipArchive zipFile, string file, string entryName, bool withoutChangingTime)
        {
            var entry = zipFile.CreateEntry(ToEntryName(entryName));
            entry.LastWriteTime = withoutChangingTime ? File.GetLastWriteTime(file) : DateTime.Now;
            using (var fileStream = new FileStream(file, FileMode.Open, FileAccess.Read,
                       FileShare.ReadWrite | FileShare.Delete))
            using (var entryStream = entry.Open())
            {
                fileStream.CopyTo(entryStream);
            }
        }

        private static string ToEntryName(string path)
        {
            return path.Replace('\\', '/');
        }
    }
}
