using System;
using System.Collections.Generic;
using jalneLio.Common.Enums.ExternalStorage;
using jalneLio.Common.Logging;
using Loyalty.Common.ExternalStorage.Pos.FileUploader;

namespace Loyalty.Common.ExternalStorage.Pos.Common
{
    /// <summary>
    /// Uploads a point of sale's files with the upload information the main server gave it
    /// (see <see cref="PosRequestInfo"/>): to Amazon S3 when the additional parameters name it,
    /// otherwise by a Swift PUT with the given headers.
    /// </summary>
    public static class ExternalStorageClient
    {
        /// Key of the additional parameter that names the storage provider.
        internal const string StorageProviderTypeParam = "StorageProviderType";

        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(ExternalStorageClient));

        /// <summary>
        /// Uploads the files one by one; a file that fails is reported in Errors and the rest
        /// still go.
        /// </summary>
        public static FilesUploadResult Upload(List<FileToSend> files, string uploadPath, string downloadPath,
            Dictionary<string, string> httpHeaders, Dictionary<string, string> additionalParams)
        {
            var paths = new List<string>();
            var errors = new List<string>();
            Func<FileToSend, string> upload;
            if (additionalParams != null
                && additionalParams.TryGetValue(StorageProviderTypeParam, out var providerType)
                && providerType == nameof(ExternalStorageProviderTypes.AmazonS3))
            {
                var uploader = new AmazonS3Uploader(additionalParams);
                upload = file => uploader.Upload(file, uploadPath, downloadPath);
            }
            else
            {
                var uploader = new SelectelSwiftUploader(httpHeaders);
                upload = file => uploader.Upload(file, uploadPath, downloadPath);
            }

            foreach (var file in files)
            {
                try
                {
                    Log.Debug($"Uploading file {file.FileName} ({file.SizeInBytes} bytes) to {uploadPath}...");
                    paths.Add(upload(file));
                }
                catch (Exception e)
                {
                    var message = $"Cannot upload file {file.FileName} to {uploadPath}.";
                    Log.Warn(message, e);
                    errors.Add(message + Environment.NewLine + e.Message);
                }
            }

            return new FilesUploadResult(paths.ToArray(), errors.ToArray());
        }
    }
}
