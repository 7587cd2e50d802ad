/*
 * Holds the configuration AmazonS3Provider reads: the bucket, keys, region, optional base URL,
 * timeout, retry count, POS credential lifetime, the presigned URL switch and one folder name per
 * container type.
 */
using System;

namespace Loyalty.Common.ExternalStorage.AmazonS3
{
    public class AmazonS3Settings
    {
        public string BucketName { get; set; }
        public string AccessKey { get; set; }
        public string SecretKey { get; set; }
        /// <summary>
        /// When this is blank, provider validation overwrites both POS keys with AccessKey and
        /// SecretKey.
        /// </summary>
        public string PosAccessKey { get; set; }
        public string PosSecretKey { get; set; }
        public string BaseUrl { get; set; }
        public string RegionEndpoint { get; set; }
        public TimeSpan RequestTimeout { get; set; }
        public int AttemptsToSendRequest { get; set; }
        public int TimeToLiveOfPosCredentialsInSeconds { get; set; }
        public bool UsePreSignedURLs { get; set; }

        public string NomenclatureContainerName { get; set; }
        public string ImagesContainerName { get; set; }
        public string ReportsContainerName { get; set; }
        public string PosLogsContainerName { get; set; }
        public string PosDbContainerName { get; set; }
    }

}
