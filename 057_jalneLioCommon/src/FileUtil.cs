/*
 * Works with files on disk: gzip-compresses single files or every matching file in one directory,
 * deletes dated files older than a given number of days, finds the directory of the calling
 * assembly, and detects image formats from leading bytes and maps extensions to content types.
 * Bulk compression runs through GzipFilesWithAction, which skips files created today and then runs
 * an optional action on each source file after its compressed copy is written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using jalneLio.Common.Logging;
using Brarovo.Framework.Common;

namespace jalneLio.Common
{
    public sealed class FileUtil
    {
        public static void GzipFile(string sourcePath, string destPath)
        {
            // The using blocks dispose in reverse order, so the gzip stream writes its footer into
            // the destination before that file is closed. File.Create overwrites an existing
            // destination.
            using (var sourceStream = File.OpenRead(sourcePath))
            using (var destStream = File.Create(destPath))
            using (var gZipStream = new GZipStream(destStream, CompressionMode.Compress))
            {
                var buffer = new byte[4096];
                int numRead;

                while ((numRead = sourceStream.Read(buffer, 0, buffer.Length)) != 0)
                {
                    gZipStream.Write(buffer, 0, numRead);
                }
            }
        }

        public static void GzipFiles(string rootDirectory, Regex filePattern)
        {
            // Compressed copies get ".zip" appended to the full name, so app.log becomes
            // app.log.zip, and the sources are kept.
            GzipFilesWithAction(rootDirectory, filePattern, "zip", null);
        }

        public static void GzipFilesAndDeleteSources(string rootDirectory, Regex filePattern)
        {
            // File.Delete runs only after GzipFile returns, so a source file is removed only once
            // its compressed copy has been written.
            GzipFilesWithAction(rootDirectory, filePattern, "zip", File.Delete);
        }

        /// <summary>
        /// Old files deleter.
        /// </summary>
        public static void DeleteFilesOlderThanNDays
        (
            string rootDirectory,
            Regex filePattern,
            string extension,
            int days,
            ILog log
        )
        {
            // The pattern's year, month and day groups give the date when it has them (a compact
            // 20240131 does not parse as a whole); else the matched text must parse under the
            // current culture. Files without a date are left untouched.
            foreach (var file in Directory.GetFiles(rootDirectory, "*." + extension))
            {
                var fileNameWithoutExt = Path.GetFileNameWithoutExtension(file);
                var dateMatch = filePattern.Match(fileNameWithoutExt);
                var dateText = dateMatch.Groups["month"].Success
                    ? $"{dateMatch.Groups["year"].Value}-{dateMatch.Groups["month"].Value}-{dateMatch.Groups["day"].Value}"
                    : dateMatch.Value;
                if (dateMatch.Success && DateTime.TryParse(dateText, out var date))
                {
                    // TimeSpan.Days truncates to whole days. With days = 7, a file dated 6 days
                    // and 23 hours ago gives 6 and is kept.
                    if ((SystemTime.Now - date).Days >= days)
                    {
                        File.Delete(file);

                        log.Debug($"The file {fileNameWithoutExt} was deleted because it was older than {days} days.");
                    }
                }
            }
        }

        private static void GzipFilesWithAction(string rootDirectory, Regex filePattern, string extension, Action<string> action)
        {
            if (!Directory.Exists(rootDirectory))
            {
                throw new ArgumentException($"Directory {rootDirectory} doesn't exist");
            }

            var suffix = string.Concat(".", extension);

            foreach (var file in Directory.GetFiles(rootDirectory))
            {
                var fileName = Path.GetFileName(file);
                // The pattern is matched against the bare file name, not the full path.
                if (!filePattern.IsMatch(fileName))
                    continue;

                // Files created today, by local date, are skipped. They are compressed on a run on
                // a later day.
                var isNeedToCreateNewPartOfLogFile = File.GetCreationTime(file).Date == DateTime.Now.Date;
                if (isNeedToCreateNewPartOfLogFile)
                    continue;

                GzipFile(file, string.Concat(file, suffix));
                // An exception from GzipFile stops the loop before the action, so files after it
                // are not processed.
                action?.Invoke(file);
            }
        }

        public static string GetCurrentDirPath()
        {
            // Uses the assembly of the method that called GetCurrentDirPath, and unescapes the URI
            // path so that characters such as spaces come back literally.
            var codeBase = new UriBuilder(Assembly.GetCallingAssembly().CodeBase);
            var path = Uri.UnescapeDataString(codeBase.Path);

            var directory = Path.GetDirectoryName(path);
            if (directory == null)
                throw new Exception("Failed to get current directory");

            return directory;
        }

        /// <summary>
        /// Возвращает расширение файла изображения по содержимому передаваемого массива байт
        /// </summary>
        /// <param name="imageData">Данные изображения</param>
        public static string GetImageExtension(IReadOnlyCollection<byte> imageData)
        {
            if (imageData == null)
                throw new ArgumentNullException(nameof(imageData));

            // At most 8 bytes are taken, so shorter data is still checked. The constants below are
            // uppercase hex without separators, so the match relies on ToHexString producing that
            // same form.
            var imageDataHeader = imageData.Take(8).ToArray().ToHexString();

            const string jpgHeader = "FFD8FFE0";
            const string tiffHeader = "49492A";
            const string bmpHeader = "424D";
            const string gifHeader = "474946";
            const string pngHeader = "89504E470D0A1A0A";

            // The signatures are tested in this order and the first prefix match wins. Data
            // matching none of them returns null.
            if (imageDataHeader.StartsWith(jpgHeader))
                return "jpg";

            if (imageDataHeader.StartsWith(tiffHeader))
                return "tiff";

            if (imageDataHeader.StartsWith(bmpHeader))
                return "bmp";

            if (imageDataHeader.StartsWith(gifHeader))
                return "gif";

            if (imageDataHeader.StartsWith(pngHeader))
                return "png";

            return null;
        }

        public static string GetImageContentTypeByExtension(string extension)
        {
            if (extension == null)
                throw new ArgumentNullException(nameof(extension));

            // Finds the entry whose Value equals the extension, ignoring case, and returns its
            // Key. When nothing matches, FirstOrDefault yields a default pair whose Key is null,
            // and that triggers the exception.
            return CommonConstants.AllowedMimeTypeImages
                                                        .FirstOrDefault(x => string.Equals(extension, x.Value, StringComparison.InvariantCultureIgnoreCase))
                                                        .Key
                ?? throw new ArgumentOutOfRangeException(nameof(extension), extension, "Invalid image extension.");
        }
    }
}
