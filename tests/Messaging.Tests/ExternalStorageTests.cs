using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using Amazon.Runtime;
using Amazon.S3;
using jalneLio.Common.Enums.ExternalStorage;
using Loyalty.Common.ExternalStorage;
using Loyalty.Common.ExternalStorage.AmazonS3;
using Loyalty.Common.ExternalStorage.Common;
using Loyalty.Common.ExternalStorage.Pos.Common;
using Loyalty.Common.ExternalStorage.Selectel;
using SelectelSwift;
using Xunit;

namespace Messaging.Tests
{
    /// <summary>
    /// The external file storage against an S3 endpoint (moto_server) and the Selectel stand-in,
    /// both on 127.0.0.1.
    /// </summary>
    public sealed class ExternalStorageTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test.
        /// </summary>
        public ExternalStorageTests()
        {
            TestServers.Init();
        }

        [Fact]
        public void S3_saved_file_is_read_back_through_its_pre_signed_url()
        {
            // The AWS SDK takes the S3 endpoint from this variable instead of the region's.
            Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL_S3", TestServers.S3Endpoint);
            TestServers.S3Certificate(); // fails at once when AWS_CA_BUNDLE names no certificate of the endpoint
            var settings = new AmazonS3Settings
            {
                BucketName = "messaging-tests",
                AccessKey = "test-access-key",
                SecretKey = "test-secret-key",
                RegionEndpoint = "us-east-1",
                RequestTimeout = TimeSpan.FromSeconds(10),
                AttemptsToSendRequest = 1,
                TimeToLiveOfPosCredentialsInSeconds = 900,
                UsePreSignedURLs = true,
                ReportsContainerName = "reports",
            };
            // The bucket is created with the SDK directly, before the storage writes into it.
            using (var s3 = new AmazonS3Client(new BasicAWSCredentials(settings.AccessKey, settings.SecretKey), Amazon.RegionEndpoint.USEast1))
            {
                s3.PutBucketAsync(settings.BucketName).GetAwaiter().GetResult();
            }

            var content = Encoding.UTF8.GetBytes("revenue 1250.00");
            string url;
            using (var storage = ExternalStorageProvider.Create("AmazonS3", null, null, settings))
            {
                // The backslash path is stored under the Reports container name with forward
                // slashes: daily\revenue.txt becomes messaging-tests/reports/daily/revenue.txt.
                url = storage.SaveFile(content, @"daily\revenue.txt", "text/plain", ContainerType.Reports);
            }

            Assert.StartsWith(TestServers.S3Endpoint + "/messaging-tests/reports/daily/revenue.txt?", url);
            // UsePreSignedURLs makes the returned URL carry its signature in the query.
            Assert.Contains("Signature=", url);
            // The URL is fetched with no AWS credentials; the signature in the query alone grants
            // the read.
            using (var http = TestServers.S3HttpClient())
            {
                Assert.Equal(content, http.GetByteArrayAsync(url).GetAwaiter().GetResult());
            }
        }

        [Fact]
        public void Selectel_image_is_stored_in_its_container_with_a_token()
        {
            using (var swift = new SwiftStandIn("svc-user", "svc-password", "account-1", "loyalty"))
            using (var storage = ExternalStorageProvider.Create("Selectel", null, "Selectel", SelectelSettings(swift), null))
            {
                // Only a GIF header, saved under a .jpg name, to show that the stored type comes
                // from the bytes.
                var gif = Encoding.ASCII.GetBytes("GIF89a\x01\0\x01\0");

                // 36 hours is 129600 seconds, the X-Delete-After asserted below.
                var url = storage.SaveImage(gif, "menu/logo.jpg", ContainerType.Images, TimeSpan.FromHours(36));

                // The extension and type follow the content, not the name.
                Assert.Equal(swift.BaseUrl + "/public/images-id/menu/logo.gif", url);
                // The object key uses the ProjectId and the container name, while the public URL
                // uses the container id.
                var stored = swift.Objects["project-1/images/menu/logo.gif"];
                Assert.Equal(gif, stored.Content);
                Assert.Equal("image/gif", stored.ContentType);
                Assert.Equal("129600", stored.Headers["X-Delete-After"]);
                // One auth token is enough for the whole save.
                Assert.Equal(1, swift.TokensIssued);
            }
        }

        [Fact]
        public void Pos_uploads_its_logs_with_the_upload_info_the_server_gives()
        {
            using (var swift = new SwiftStandIn("svc-user", "svc-password", "account-1", "loyalty"))
            using (var storage = ExternalStorageProvider.Create("Selectel", null, "Selectel", SelectelSettings(swift), null))
            {
                var uploadId = Guid.NewGuid();
                // The upload below uses only what this info carries, as a point of sale would
                // receive it.
                var info = storage.GetPosUploadInfo(ContainerType.PosLogs, ExternalStorageProviderTypes.Selectel, uploadId);
                var log = new FileToSend(Encoding.UTF8.GetBytes("zipped log"), "pos-full.log.zip");

                var result = ExternalStorageClient.Upload(new List<FileToSend> { log }, info.BaseUploadUrl, info.BaseDownloadUrl,
                    info.HttpHeaders, info.AdditionalParams);

                Assert.Empty(result.Errors);
                var path = Assert.Single(result.Paths);
                Assert.StartsWith(swift.BaseUrl + "/public/poslogs-id/" + uploadId + "/", path);
                // Maps the public URL back to the object key: poslogs-id in the URL stands for
                // poslogs under project-1.
                var stored = swift.Objects[path.Replace(swift.BaseUrl + "/public/poslogs-id/", "project-1/poslogs/")];
                Assert.Equal(log.FileContent, stored.Content);
                // PosFilesAutoDeleteDays of 7 is 7 * 24 * 3600 = 604800 seconds.
                Assert.Equal((7 * 24 * 3600).ToString(), stored.Headers["X-Delete-After"]);
            }
        }

        private static SelectelSettings SelectelSettings(SwiftStandIn swift) => new SelectelSettings
        {
            AuthUrl = swift.AuthUrl,
            SwiftUrl = swift.SwiftUrl,
            ServiceUserName = "svc-user",
            ServicePassword = "svc-password",
            AccountId = "account-1",
            ProjectName = "loyalty",
            ProjectId = "project-1",
            RequestTimeout = TimeSpan.FromSeconds(10),
            AttemptsToSendRequest = 2,
            ContainerDomainFormat = swift.BaseUrl + "/public/{0}",
            ImagesContainerName = "images",
            ImagesContainerId = "images-id",
            PosLogsContainerName = "poslogs",
            PosLogsContainerId = "poslogs-id",
            PosFilesAutoDeleteDays = 7,
        };
    }
}
