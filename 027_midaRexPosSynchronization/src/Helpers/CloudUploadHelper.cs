/*
 * Loads files into in-memory FileToSend objects, optionally zipped, and uploads them one by one
 * with HTTP PUT to a base path plus the file name. Upload builds a request for each file and sends
 * it through the shared HttpClientHolder.HttpClient. It sorts each file into succeeded URIs or
 * error messages, so a failed send does not stop the rest.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using midaRex.Pos.Synchronization.FileUpload;
using jalneLio.Common.Http;
using jalneLio.Common.Logging;

namespace midaRex.Pos.Synchronization.Helpers
{
    public static class CloudUploadHelper
    {
        /// <summary>
        /// Reads the whole file unzipped; the upload name drops the directory part.
        /// </summary>
        public static FileToSend GetFileToSendByPath(string filePath)
        {
            var fileName = Path.GetFileName(filePath);

            return new FileToSend(File.ReadAllBytes(filePath), fileName);
        }

        public static void ZipDirectory(string directoryPath, string name)
        {
            ZipFile.CreateFromDirectory(directoryPath, name);
        }

        public static FileToSend ReadAndZip(string filePath)
        {
            // FileShare.ReadWrite lets the file be read while another process still has it open
            // for writing.
            using (var fileSourceStream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var memoryStream = new MemoryStream())
            {
                // leaveOpen is true so memoryStream survives disposal of the archive, which is
                // when the zip is completed; ToArray must run after this block, or the bytes would
                // be an incomplete zip.
                using (var zip = new ZipArchive(memoryStream, ZipArchiveMode.Create, true, Encoding.UTF8))
                using (var entryStream = zip.CreateEntry(Path.GetFileName(fileSourceStream.Name) ?? "").Open())
                    fileSourceStream.CopyTo(entryStream);

                // The upload name keeps the original extension and appends ".zip", e.g.
                // "midaRex-full.log" becomes "midaRex-full.log.zip".
                return new FileToSend(memoryStream.ToArray(), Path.GetFileName(fileSourceStream.Name) + ".zip");
            }
        }

        /// <summary>
        /// The body is always marked application/zip, whatever the file holds, and every given
        /// header goes on the request itself.
        /// </summary>
        private static HttpRequestMessage CreateSelectelUploadRequest(FileToSend file, string baseUploadPath, IDictionary<string, string> headers)
        {
            // Path.Combine may join with a backslash, so backslashes become slashes: base logs/in
            // and name a.zip give logs/in/a.zip.
            var fileNameUploadPath = Path.Combine(baseUploadPath, file.FileName).Replace(@"\", @"/");

            var request = new HttpRequestMessage(HttpMethod.Put, fileNameUploadPath);
            foreach (var header in headers)
            {
                request.Headers.Add(header.Key, header.Value);
            }

            request.Content = new ByteArrayContent(file.FileContent);
            request.Content.Headers.ContentLength = file.FileContent.Length;
            request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/zip");
            return request;
        }

        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof (CloudUploadHelper));

        /// <summary>
        /// Files are sent in list order, and both result arrays keep that order; a failure while
        /// building a request is outside the try and ends the whole call.
        /// </summary>
        public static FilesUploadResult Upload(List<FileToSend> filesToSend, string uploadpath, Dictionary<string, string> httpHeaders)
        {
            var handledPaths = new List<string>();
            var errors = new List<string>();

            foreach (var file in filesToSend)
            {
                var request = CreateSelectelUploadRequest(file, uploadpath, httpHeaders);
                Log.Debug($"Uploading file {file.FileName} ({file.FileContent.Length} bytes) to uri {request.RequestUri}...");

                HttpResponseMessage response;
                try
                {
                    // Blocks until the send finishes; a thrown failure is logged and recorded in
                    // the catch below, and the loop moves on.
                    response = HttpClientHolder.HttpClient.SendAsync(request).Result;
                }
                catch (System.Exception e)
                {
                    var message = $"Cannot upload file {file.FileName} to uri {request.RequestUri}.";
                    Log.Warn(message, e);
                    errors.Add(message + System.Environment.NewLine + e.Message);
                    continue;
                }

                if (response.IsSuccessStatusCode)
                {
                    handledPaths.Add(request.RequestUri.ToString());
                    continue;
                }

                // Any non-success status counts as a failure; the message includes the status code
                // but not the response body.
                var error = $"Cannot upload file {file.FileName} to uri {request.RequestUri}. Http status code {response.StatusCode}.";
                Log.Warn(error);
                errors.Add(error);
            }

            return new FilesUploadResult(handledPaths.ToArray(), errors.ToArray());
        }
    }
}
