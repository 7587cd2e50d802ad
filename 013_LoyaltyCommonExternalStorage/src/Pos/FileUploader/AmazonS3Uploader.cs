using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using jalneLio.Common;
using jalneLio.Common.Enums.ExternalStorage;
using Loyalty.Common.ExternalStorage.Pos.Common;

namespace Loyalty.Common.ExternalStorage.Pos.FileUploader
{
    /// <summary>
    /// Uploads a point of sale's file into an S3 bucket with the temporary credentials the main
    /// server gave in the additional upload parameters; bucket, region and key prefix come from
    /// the upload address.
    /// </summary>
    internal sealed class AmazonS3Uploader
    {
        /// <summary>
        /// These keys are shared by CreateAdditionalParams and Upload, so a rename must change
        /// both.
        /// </summary>
        private const string AccessKeyIdParam = "AccessKeyId";
        private const string SecretAccessKeyParam = "SecretAccessKey";
        private const string SessionTokenParam = "SessionToken";
        private const string AttemptsToSendRequestParam = "AttemptsToSendRequest";
        private const string RequestTimeoutInSecondsParam = "RequestTimeoutInSeconds";

        /// <summary>
        /// Host of an S3 address: "bucket.s3.region.amazonaws.com" (virtual-hosted) or
        /// "s3.region.amazonaws.com" (path-style, bucket first in the path); no region means
        /// us-east-1.
        /// </summary>
        private static readonly Regex S3Host = new Regex(
            @"^(?:(?<bucket>[a-z0-9.-]+)\.)?s3(?:[.-](?<region>[a-z0-9-]+))?\.amazonaws\.com$",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private readonly Dictionary<string, string> additionalParams;

        public AmazonS3Uploader(Dictionary<string, string> additionalParams)
        {
            this.additionalParams = additionalParams;
        }

        public static Dictionary<string, string> CreateAdditionalParams(string accessKeyId, string secretAccessKey, string sessionToken,
            int attemptsToSendRequest, int requestTimeoutInSeconds)
        {
            // Numbers are written with the invariant culture to match the invariant int.Parse in
            // Upload.
            return new Dictionary<string, string>
            {
                { ExternalStorageClient.StorageProviderTypeParam, nameof(ExternalStorageProviderTypes.AmazonS3) },
                { AccessKeyIdParam, accessKeyId },
                { SecretAccessKeyParam, secretAccessKey },
                { SessionTokenParam, sessionToken },
                { AttemptsToSendRequestParam, attemptsToSendRequest.ToString(CultureInfo.InvariantCulture) },
                { RequestTimeoutInSecondsParam, requestTimeoutInSeconds.ToString(CultureInfo.InvariantCulture) },
            };
        }

        /// Bucket, region and object key of an S3 object address; false for any other address.
        public static bool TryParseUrl(string url, out string bucketName, out string regionSystemName, out string key)
        {
            bucketName = regionSystemName = key = null;
            // Relative or unparsable addresses fail here.
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
            {
                return false;
            }

            var match = S3Host.Match(uri.Host);
            if (!match.Success)
            {
                return false;
            }

            // The path is unescaped, so "%20" in the address becomes a space in the key.
            var path = Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/');
            if (match.Groups["bucket"].Success)
            {
                bucketName = match.Groups["bucket"].Value;
                key = path;
            }
            else
            {
                var slash = path.IndexOf('/');
                if (slash <= 0)
                {
                    return false;
                }

                bucketName = path.Substring(0, slash);
                key = path.Substring(slash + 1);
            }

            // A host without a region, e.g. "bucket.s3.amazonaws.com", means us-east-1.
            regionSystemName = match.Groups["region"].Success ? match.Groups["region"].Value : RegionEndpoint.USEast1.SystemName;
            return key.Length > 0;
        }

        /// Puts the file under the upload address; returns its address under the download path.
        public string Upload(FileToSend file, string uploadPath, string downloadPath)
        {
            if (!TryParseUrl(uploadPath, out var bucketName, out var regionSystemName, out var keyPrefix))
            {
                throw new ArgumentException($"The url '{uploadPath}' could not be recognized as valid amazon url.", nameof(uploadPath));
            }

            // All five additional params must be present: a missing one throws
            // KeyNotFoundException, and a non-number throws FormatException.
            var credentials = new SessionAWSCredentials(additionalParams[AccessKeyIdParam], additionalParams[SecretAccessKeyParam],
                additionalParams[SessionTokenParam]);
            var config = new AmazonS3Config
            {
                RegionEndpoint = RegionEndpoint.GetBySystemName(regionSystemName),
                MaxErrorRetry = int.Parse(additionalParams[AttemptsToSendRequestParam], CultureInfo.InvariantCulture),
                Timeout = TimeSpan.FromSeconds(int.Parse(additionalParams[RequestTimeoutInSecondsParam], CultureInfo.InvariantCulture)),
            };
            using (var client = new AmazonS3Client(credentials, config))
            using (var content = new System.IO.MemoryStream(file.FileContent))
            {
                var request = new PutObjectRequest
                {
                    BucketName = bucketName,
                    Key = keyPrefix.CombineUrl(file.FileName.GetUrlFromPath()),
                    InputStream = content,
                    ContentType = "application/zip",
                };
                // Blocks until the upload ends. The client and stream are disposed only
                // afterwards.
                AsyncHelper.RunSync(() => client.PutObjectAsync(request));
            }

            // The same file name goes onto the key prefix and onto the download path.
            return downloadPath.CombineUrl(file.FileName.GetUrlFromPath());
        }
    }
}
