/*
 * Stores, links and deletes files in one Amazon S3 bucket, and gives POS clients temporary
 * credentials for uploading to it. The constructor validates the settings first, filling in blank
 * POS keys from the main keys. It then fixes the credentials, region and base URL that every later
 * call reads. Each save builds a TransferUtilityUploadRequest whose key is the container folder
 * joined with the file name, uploads it with a new client, and returns either a presigned GET URL
 * or baseUrl joined with that key. Deletes read the bucket, region and key back out of an absolute
 * URL, and S3 or STS responses outside 2xx are logged and thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using Amazon.S3.Transfer;
using Amazon.SecurityToken;
using Amazon.SecurityToken.Model;
using jalneLio.Common;
using jalneLio.Common.Logging;
using Loyalty.Common.ExternalStorage.Pos.FileUploader;
using Loyalty.Common.ExternalStorage.Common;
using Credentials = Amazon.SecurityToken.Model.Credentials;
using Tag = Amazon.S3.Model.Tag;

namespace Loyalty.Common.ExternalStorage.AmazonS3
{
    /// <summary>
    /// Every S3 client built here is created per call and disposed at the end of it, so the
    /// instance holds only read-only configuration.
    /// </summary>
    internal class AmazonS3Provider : IStorageProvider
    {
        private readonly RegionEndpoint regionEndpoint;
        /// <summary>
        /// Main keys, used by every S3 client this class creates.
        /// </summary>
        private readonly BasicAWSCredentials credentials;
        /// <summary>
        /// Used only to request STS session tokens for POS uploads, never for direct S3 calls.
        /// </summary>
        private readonly BasicAWSCredentials posCredentials;
        private readonly AmazonS3Settings settings;
        private readonly string baseUrl;
        private readonly ILog log;
        /// <summary>
        /// Formatted with a whole-day count, so 3 days gives "ttl.3d".
        /// </summary>
        private const string TtlTagTemplate = "ttl.{0}d";
        /// <summary>
        /// Expiry given to every presigned URL request built by CreatePreSignedUrlRequest.
        /// </summary>
        private readonly DateTime maxExpireTime = new DateTime(2038, 1, 19, 3, 14, 7, DateTimeKind.Utc);
        /// <summary>
        /// Empty header map; the same instance goes into every PosRequestInfo returned.
        /// </summary>
        private readonly Dictionary<string, string> httpPosHeaders = new Dictionary<string, string>(0);

        public AmazonS3Provider(AmazonS3Settings settings)
        {
            log = DaldeZaLogManager.GetLogger(GetType());
            // Must run before the POS credentials are read below, because validation may overwrite
            // PosAccessKey and PosSecretKey with the main keys.
            ValidateSettingsParam(settings, log);
            this.settings = settings;
            credentials = new BasicAWSCredentials(settings.AccessKey, settings.SecretKey);
            posCredentials = new BasicAWSCredentials(settings.PosAccessKey, settings.PosSecretKey);
            regionEndpoint = RegionEndpoint.GetBySystemName(settings.RegionEndpoint);
            baseUrl = string.IsNullOrWhiteSpace(settings.BaseUrl)
                ? $"https://{settings.BucketName}.s3.{settings.RegionEndpoint}.amazonaws.com"
                : settings.BaseUrl;
        }

        /// <summary>
        /// Wraps the bytes in a MemoryStream that stays open until the upload and the URL lookup
        /// have finished.
        /// </summary>
        public string SaveFile(byte[] data, string fileName, string mimeType, ContainerType containerType, TimeSpan? deleteAfter = null)
        {
            using (var stream = new MemoryStream(data))
            {
                var transferUtilityUploadRequest = CreateUploadRequest(stream, fileName, mimeType, containerType, deleteAfter);
                string objectKey = transferUtilityUploadRequest.Key;
                using (var client = CreateS3Client())
                using (var transferUtility = new TransferUtility(client))
                {
                    transferUtility.Upload(transferUtilityUploadRequest);
                    // The URL is built with the same client, so a presigned URL is signed with the
                    // main credentials and region.
                    string url = GetDownloadFileUrl(client, objectKey);
                    return url;
                }
            }
        }

        /// <summary>
        /// Same flow as the byte-array overload, but the stream is not wrapped in a using here.
        /// </summary>
        public string SaveFile(Stream data, string fileName, string mimeType, ContainerType containerType, TimeSpan? deleteAfter = null)
        {
            var transferUtilityUploadRequest = CreateUploadRequest(data, fileName, mimeType, containerType, deleteAfter);
            string objectKey = transferUtilityUploadRequest.Key;
            using (var client = CreateS3Client())
            using (var transferUtility = new TransferUtility(client))
            {
                transferUtility.Upload(transferUtilityUploadRequest);
                string url = GetDownloadFileUrl(client, objectKey);
                return url;
            }
        }

        public async Task<string> SaveFileAsync(byte[] data, string fileName, string mimeType, ContainerType containerType, TimeSpan? deleteAfter = null)
        {
            using (var stream = new MemoryStream(data))
            {
                var transferUtilityUploadRequest = CreateUploadRequest(stream, fileName, mimeType, containerType, deleteAfter);
                string objectKey = transferUtilityUploadRequest.Key;
                using (var client = CreateS3Client())
                using (var transferUtility = new TransferUtility(client))
                {
                    await transferUtility.UploadAsync(transferUtilityUploadRequest);
                    string url = await GetDownloadFileUrlAsync(client, objectKey);
                    return url;
                }
            }
        }

        /// <summary>
        /// Only the file's name, not its directory, becomes part of the object key.
        /// </summary>
        public string SaveFile(string filePath, string mimeType, ContainerType containerType, TimeSpan? deleteAfter = null)
        {
            var transferUtilityUploadRequest = CreateUploadRequest(filePath, mimeType, containerType, deleteAfter);
            string objectKey = transferUtilityUploadRequest.Key;
            using (var client = CreateS3Client())
            using (var transferUtility = new TransferUtility(client))
            {
                transferUtility.Upload(transferUtilityUploadRequest);
                string url = GetDownloadFileUrl(client, objectKey);
                return url;
            }
        }

        public async Task<string> SaveFileAsync(string filePath, string mimeType, ContainerType containerType, TimeSpan? deleteAfter = null)
        {
            var transferUtilityUploadRequest = CreateUploadRequest(filePath, mimeType, containerType, deleteAfter);
            string objectKey = transferUtilityUploadRequest.Key;
            using (var client = CreateS3Client())
            using (var transferUtility = new TransferUtility(client))
            {
                await transferUtility.UploadAsync(transferUtilityUploadRequest);
                string url = await GetDownloadFileUrlAsync(client, objectKey);
                return url;
            }
        }

        public void DeleteFile(string absoluteUrl, ContainerType containerType)
        {
            // Blocks on the async delete, so it uses the same parsing and status checks.
            AsyncHelper.RunSync(() => DeleteFileAsync(absoluteUrl, containerType));
        }

        /// <summary>
        /// The bucket and region come from the URL, not from settings, and containerType plays no
        /// part in the request.
        /// </summary>
        public async Task DeleteFileAsync(string absoluteUrl, ContainerType containerType)
        {
            // A URL that cannot be parsed is logged and rejected with ArgumentException before any
            // client is created.
            if (!AmazonS3Uploader.TryParseUrl(absoluteUrl, out string bucketName, out string regionSystemName, out string key))
            {
                string error = $"The url '{absoluteUrl}' could not be recognized as valid amazon url.";
                log.Error(error);
                throw new ArgumentException(error, nameof(absoluteUrl));
            }
            var region = RegionEndpoint.GetBySystemName(regionSystemName);
            var deleteObjectRequest = new DeleteObjectRequest
            {
                BucketName = bucketName,
                Key = key
            };
            // The client targets the region parsed from the URL but still signs with the main
            // credentials.
            using (var client = CreateS3Client(region))
            {
                var response = await client.DeleteObjectAsync(deleteObjectRequest);
                // Any status outside 200–299 is logged and thrown as a plain Exception, after the
                // success path has been ruled out.
                if (IsSuccessStatusCode(response))
                {
                    log.Info($"File '{absoluteUrl}' successfully deleted.");
                }
                else
                {
                    string error = $"Could not delete file '{absoluteUrl}', server returned {response.HttpStatusCode} status code.";
                    log.Error(error);
                    throw new Exception(error);
                }
            }
        }

        public Pos.PosRequestInfo GetPosUploadInfo(ContainerType containerType, string relativeUrlPath)
        {
            // Blocks on an STS call for each request, so every POS upload info carries fresh
            // session credentials.
            var credentials = GetPosTemporaryCredentials();
            // Joins baseUrl, the container folder and the caller's relative path, e.g. base,
            // "logs" and "a/b.zip" into one absolute URL.
            string absoluteUrlPath = UriHelper.CombineUrl(UriHelper.CombineUrl(baseUrl, GetContainerName(containerType)), relativeUrlPath);
            // The timeout is passed as whole seconds; the int cast truncates, so 2.9 seconds
            // becomes 2.
            var additionalParams = AmazonS3Uploader.CreateAdditionalParams(
                credentials.AccessKeyId,
                credentials.SecretAccessKey,
                credentials.SessionToken,
                settings.AttemptsToSendRequest, (int)settings.RequestTimeout.TotalSeconds);
            // The same absolute URL is passed for both URL arguments.
            return new Pos.PosRequestInfo(httpPosHeaders, absoluteUrlPath, absoluteUrlPath, additionalParams);
        }

        /// <summary>
        /// With no region given, the region from settings is used; retries and timeout always come
        /// from settings.
        /// </summary>
        private IAmazonS3 CreateS3Client(RegionEndpoint customRegionEndpoint = null)
        {
            var config = new AmazonS3Config
            {
                RegionEndpoint = customRegionEndpoint ?? regionEndpoint,
                Timeout = settings.RequestTimeout,
                MaxErrorRetry = settings.AttemptsToSendRequest
            };
            return new AmazonS3Client(credentials, config);
        }

        /// <summary>
        /// Any value without a case here, such as ContainerType.Documents, throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private string GetContainerName(ContainerType containerType)
        {
            switch (containerType)
            {
                case ContainerType.Nomenclature:
                    return settings.NomenclatureContainerName;
                case ContainerType.Images:
                    return settings.ImagesContainerName;
                case ContainerType.Reports:
                    return settings.ReportsContainerName;
                case ContainerType.PosLogs:
                    return settings.PosLogsContainerName;
                case ContainerType.PosDb:
                    return settings.PosDbContainerName;
                default:
                    throw new ArgumentOutOfRangeException(nameof(containerType));
            }
        }

        private string GetObjectKey(string fileName, ContainerType containerType)
        {
            return UriHelper.CombineUrl(GetContainerName(containerType), fileName);
        }

        /// <summary>
        /// When presigned URLs are off, the returned address depends only on baseUrl and the key,
        /// so it works only if the object can be read without signing.
        /// </summary>
        private string GetDownloadFileUrl(IAmazonS3 client, string objectKey)
        {
            if (settings.UsePreSignedURLs)
            {
                var request = CreatePreSignedUrlRequest(objectKey);
                return client.GetPreSignedURL(request);
            }
            else
            {
                return UriHelper.CombineUrl(baseUrl, objectKey);
            }
        }

        private async Task<string> GetDownloadFileUrlAsync(IAmazonS3 client, string objectKey)
        {
            if (settings.UsePreSignedURLs)
            {
                var request = CreatePreSignedUrlRequest(objectKey);
                var url = await client.GetPreSignedURLAsync(request);
                return url;
            }
            else
            {
                return UriHelper.CombineUrl(baseUrl, objectKey);
            }
        }

        /// <summary>
        /// Every call in this class leaves forUpload false, so the URLs produced are GET links.
        /// </summary>
        private GetPreSignedUrlRequest CreatePreSignedUrlRequest(string objectKey, bool forUpload = false)
        {
            return new GetPreSignedUrlRequest
            {
                BucketName = settings.BucketName,
                Key = objectKey,
                Verb = forUpload ? HttpVerb.PUT : HttpVerb.GET,
                Expires = maxExpireTime
            };
        }

        private TransferUtilityUploadRequest CreateUploadRequest(string filePath, string mimeType, ContainerType containerType,
            TimeSpan? deleteAfter)
        {
            var fileInfo = new FileInfo(filePath);
            // Checked up front so a missing file fails with FileNotFoundException before any
            // client is built.
            if (!fileInfo.Exists)
            {
                throw new FileNotFoundException("File for upload not found.", filePath);
            }
            var objectKey = GetObjectKey(fileInfo.Name, containerType);
            return new TransferUtilityUploadRequest
            {
                BucketName = settings.BucketName,
                ContentType = mimeType,
                FilePath = filePath,
                Key = objectKey,
                TagSet = GetTagSet(deleteAfter)
            };
        }

        private TransferUtilityUploadRequest CreateUploadRequest(Stream stream, string fileName, string mimeType, ContainerType containerType,
            TimeSpan? deleteAfter)
        {
            var objectKey = GetObjectKey(fileName, containerType);
            return new TransferUtilityUploadRequest
            {
                BucketName = settings.BucketName,
                ContentType = mimeType,
                InputStream = stream,
                Key = objectKey,
                TagSet = GetTagSet(deleteAfter)
            };
        }

        /// <summary>
        /// DurationSeconds was already checked at construction to lie between 900 and 129600
        /// seconds, i.e. 15 minutes to 36 hours.
        /// </summary>
        private Credentials GetPosTemporaryCredentials()
        {
            var request = new GetSessionTokenRequest
            {
                DurationSeconds = settings.TimeToLiveOfPosCredentialsInSeconds
            };
            // The STS client signs with the POS keys and is disposed once the token call
            // completes.
            var response = AsyncHelper.RunSync(async () =>
            {
                using (var stsClient = new AmazonSecurityTokenServiceClient(posCredentials, regionEndpoint))
                {
                    return await stsClient.GetSessionTokenAsync(request);
                }
            });
            if (IsSuccessStatusCode(response))
            {
                return response.Credentials;
            }
            else
            {
                string error = $"Failed to obtain S3 temporary credentials, server returned {response.HttpStatusCode} status code.";
                log.Error(error);
                throw new Exception(error);
            }
        }

        /// <summary>
        /// Returns a one-line message for a null, empty or whitespace value, and an empty string
        /// otherwise, so results can simply be concatenated.
        /// </summary>
        private static string ValidateStringParam(string value, string paramName)
        {
            return string.IsNullOrWhiteSpace(value) ? $"Parameter {paramName} is not set.\r\n" : string.Empty;
        }

        /// <summary>
        /// Collects every problem first and throws once, so a single ArgumentException lists all
        /// bad settings.
        /// </summary>
        private static void ValidateSettingsParam(AmazonS3Settings settings, ILog log)
        {
            log.Info("Validate settings params");
            // A null settings object is rejected at once, since none of the later checks could
            // run.
            if (settings == null)
            {
                const string error = "Settings are not set.";
                log.Error(error);
                throw new ArgumentException(error, nameof(settings));
            }
            string errors;
            errors = ValidateStringParam(settings.AccessKey, nameof(settings.AccessKey));
            errors += ValidateStringParam(settings.SecretKey, nameof(settings.SecretKey));
            errors += ValidateStringParam(settings.BucketName, nameof(settings.BucketName));
            errors += ValidateStringParam(settings.RegionEndpoint, nameof(settings.RegionEndpoint));
            // AttemptsToSendRequest must be at least 1 and RequestTimeout at least one second.
            if (settings.AttemptsToSendRequest < 1)
            {
                errors += $"Parameter {nameof(settings.AttemptsToSendRequest)} has wrong value: {settings.AttemptsToSendRequest}.\r\n";
            }
            if (settings.RequestTimeout < TimeSpan.FromSeconds(1))
            {
                errors += $"Parameter {nameof(settings.RequestTimeout)} has wrong value: {settings.RequestTimeout}.\r\n";
            }
            int ttl = settings.TimeToLiveOfPosCredentialsInSeconds;
            if (ttl < 900 || ttl > 129600)
            {
                errors += $"Parameter {nameof(settings.TimeToLiveOfPosCredentialsInSeconds)} " +
                          $"has wrong value: {settings.TimeToLiveOfPosCredentialsInSeconds}.\r\n";
            }
            // Only PosAccessKey is tested; when it is blank both POS keys are replaced, even if
            // PosSecretKey was set.
            if (string.IsNullOrWhiteSpace(settings.PosAccessKey))
            {
                settings.PosAccessKey = settings.AccessKey;
                settings.PosSecretKey = settings.SecretKey;
            }
            // errors is an empty string when all checks pass, so validation returns without
            // logging.
            if (string.IsNullOrEmpty(errors))
            {
                return;
            }
            errors = "Settings have errors.\r\n" + errors;
            log.Error(errors);
            throw new ArgumentException(errors, nameof(settings));
        }

        private static bool IsSuccessStatusCode(AmazonWebServiceResponse response)
        {
            // Only 200–299 counts as success.
            var code = (int)response.HttpStatusCode;
            return code >= 200 && code <= 299;
        }

        private static List<Tag> GetTagSet(TimeSpan? deleteFileAfter)
        {
            // No TTL means a null TagSet, so the object is uploaded with no tags.
            if (!deleteFileAfter.HasValue)
            {
                return null;
            }
            // Days is the whole-day part only, so fractions are dropped: 3 days 20 hours gives
            // "ttl.3d", while 12 hours or a negative span gives 0 or less and is raised to
            // "ttl.1d".
            var days = deleteFileAfter.Value.Days;
            var tag = days < 1
                ? string.Format(TtlTagTemplate, 1)
                : string.Format(TtlTagTemplate, days);
            var tags = new List<Tag>(1)
            {
                new Tag
                {
                    // The tag key and value are both set to the same formatted string.
                    Key = tag,
                    Value = tag
                }
            };
            return tags;
        }
    }
}
