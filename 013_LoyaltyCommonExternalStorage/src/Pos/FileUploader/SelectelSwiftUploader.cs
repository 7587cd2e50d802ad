using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using jalneLio.Common;
using jalneLio.Common.Enums.ExternalStorage;
using Loyalty.Common.ExternalStorage.Pos.Common;

namespace Loyalty.Common.ExternalStorage.Pos.FileUploader
{
    /// <summary>
    /// Uploads a point of sale's file into a Swift container by PUT, with the headers (token,
    /// expiry) the main server gave.
    /// </summary>
    internal sealed class SelectelSwiftUploader
    {
        private readonly Dictionary<string, string> httpHeaders;

        public SelectelSwiftUploader(Dictionary<string, string> httpHeaders)
        {
            this.httpHeaders = httpHeaders;
        }

        /// The additional upload parameters that send a point of sale to this uploader.
        public static Dictionary<string, string> CreateAdditionalParams()
        {
            return new Dictionary<string, string>
            {
                { ExternalStorageClient.StorageProviderTypeParam, nameof(ExternalStorageProviderTypes.Selectel) },
            };
        }

        /// Puts the file under the upload path; returns its address under the download path.
        public string Upload(FileToSend file, string uploadPath, string downloadPath)
        {
            using (var request = new HttpRequestMessage(HttpMethod.Put, uploadPath.CombineUrl(file.FileName.GetUrlFromPath())))
            {
                if (httpHeaders != null)
                {
                    foreach (var header in httpHeaders)
                    {
                        request.Headers.Add(header.Key, header.Value);
                    }
                }

                request.Content = new ByteArrayContent(file.FileContent);
                request.Content.Headers.ContentLength = file.FileContent.Length;
                request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/zip");
                using (var response = AsyncHelper.RunSync(() => HttpClientHolder.HttpClient.SendAsync(request)))
                {
                    response.EnsureSuccessStatusCode();
                }
            }

            return downloadPath.CombineUrl(file.FileName.GetUrlFromPath());
        }
    }
}
