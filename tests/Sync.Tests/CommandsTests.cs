using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Sync.Tests
{
    /// <summary>
    /// Main's commands to a POS, handed out with its commands reply or put on the POS's commands
    /// queue on the broker, and the configuration API.
    /// </summary>
    [Collection(PosCollection.Name)]
    public sealed class CommandsTests : IClassFixture<BrokerCommandsFixture>
    {
        private readonly HttpSyncFixture http;
        private readonly BrokerCommandsFixture broker;

        /// <summary>
        /// Two fixtures: the HTTP POS shared by the collection, and a POS for this class whose
        /// commands go through the broker.
        /// </summary>
        public CommandsTests(HttpSyncFixture http, BrokerCommandsFixture broker)
        {
            this.http = http;
            this.broker = broker;
        }

        [Fact]
        public void Settings_main_hands_out_with_its_commands_reply_are_applied()
        {
            var pos = broker.Pos;
            Assert.True(broker.Ready, "No commands request or sync. POS log:\n" + pos.LogTail());

            // Synced, yet offline a second after: main's threshold, not the POS's 10 minutes.
            Assert.True(PosRun.WaitFor(() =>
            {
                var ping = pos.Ping();
                return ping["lastExchangeDate"].Type != JTokenType.Null && (bool)ping["isOffline"];
            }, TimeSpan.FromSeconds(30)), "Still online. POS log:\n" + pos.LogTail());
        }

        [Fact]
        public void Log_upload_queued_on_the_broker_lands_in_S3_and_its_answer_reaches_main()
        {
            var pos = broker.Pos;
            Assert.True(broker.Ready, "No commands request or sync. POS log:\n" + pos.LogTail());
            // A fresh bucket and prefix each run, so an upload left by an earlier run cannot
            // satisfy the test.
            var bucket = "pos-logs-" + Guid.NewGuid().ToString("N");
            var prefix = "poslogs/" + Guid.NewGuid();
            // The fixture points the AWS SDK at moto_server (AWS_ENDPOINT_URL_S3); AWS_CA_BUNDLE names its certificate.
            using (var s3 = new AmazonS3Client(new BasicAWSCredentials("test-access-key", "test-secret-key"), RegionEndpoint.USEast1))
            {
                s3.PutBucketAsync(bucket).GetAwaiter().GetResult();

                // The upload info main gives (AmazonS3Provider.GetPosUploadInfo): the S3 address and temporary keys.
                var uploadPath = $"https://s3.amazonaws.com/{bucket}/{prefix}";
                broker.AddServerCommand(new JObject
                {
                    ["type"] = "UploadLog",
                    ["message"] = "Upload the logs of today",
                    ["broker"] = true,
                    ["parametersType"] = "UploadLogsParameters",
                    ["parameters"] = new JObject
                    {
                        ["dateStart"] = JsonDate(DateTime.UtcNow.AddDays(-1)),
                        ["dateEnd"] = JsonDate(DateTime.UtcNow.AddDays(1)),
                        ["uploadPath"] = uploadPath,
                        ["downloadPath"] = uploadPath,
                        ["maxSizeMb"] = 50,
                        ["httpHeaders"] = new JArray(),
                        ["additionalParams"] = new JArray(
                            Pair("StorageProviderType", "AmazonS3"), Pair("AccessKeyId", "pos-key"), Pair("SecretAccessKey", "pos-secret"),
                            Pair("SessionToken", "pos-session"), Pair("AttemptsToSendRequest", "1"), Pair("RequestTimeoutInSeconds", "10")),
                    },
                });

                // The stand-in sends it when the POS next asks for commands.
                JToken answer = null;
                Assert.True(PosRun.WaitFor(() =>
                {
                    // Commands are requested again on every poll, for up to 120 seconds.
                    pos.ForceGetCommands();
                    answer = broker.MainServer.Received()["CommandsResponses"].FirstOrDefault(r => (string)r["type"] == "UploadLog")?["response"];
                    return answer != null;
                }, TimeSpan.FromSeconds(120)), "No answer. POS log:\n" + pos.LogTail() + "\nMain log:\n" + broker.MainServer.LogTail());

                Assert.False((bool)answer["isError"], (string)answer["errorText"]);
                // The archive must hold a single entry containing PosServerCommandsListener, which
                // shows the POS's real log was uploaded.
                var path = (string)answer["logs"]["logsPaths"].Single(p => ((string)p).EndsWith("/LoyaltyPos-full.log.zip"));
                Assert.StartsWith(uploadPath + "/", path);
                using (var zip = s3.GetObjectAsync(bucket, prefix + "/LoyaltyPos-full.log.zip").GetAwaiter().GetResult())
                using (var archive = new ZipArchive(zip.ResponseStream))
                using (var log = new StreamReader(archive.Entries.Single().Open()))
                {
                    Assert.Contains("PosServerCommandsListener", log.ReadToEnd());
                }
            }
        }

        [Fact]
        public void Grant_access_takes_the_pos_login_and_password()
        {
            var pos = http.Pos;
            http.AssertFirstSyncDone();

            // A wrong password is refused before any login or role step runs.
            var refused = Assert.Throws<InvalidOperationException>(() => pos.GetConfiguration("grantAccess?login=pos-demo&password=guess&userName=cook"));
            Assert.Contains("Wrong password", refused.Message);

            // Logins and roles are the MS SQL vendor's: on SQLite each step fails and the answer says so.
            var result = JObject.Parse(pos.GetConfiguration("grantAccess?login=pos-demo&password=pos-demo-secret&userName=cook"));
            Assert.False((bool)result["success"]);
            Assert.Contains("CREATE LOGIN", (string)result["message"]);
        }

        /// <summary>
        /// Microsoft JSON date: milliseconds since 1970-01-01, e.g. 1970-01-02 UTC gives
        /// /Date(86400000)/. The cast drops fractional milliseconds. Only UTC input gives the right
        /// instant.
        /// </summary>
        private static string JsonDate(DateTime utc) => $"/Date({(long)(utc - new DateTime(1970, 1, 1)).TotalMilliseconds})/";

        /// <summary>
        /// Key/Value objects, the shape additionalParams takes.
        /// </summary>
        private static JObject Pair(string key, string value) => new JObject { ["Key"] = key, ["Value"] = value };
    }
}
