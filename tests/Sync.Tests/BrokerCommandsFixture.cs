using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Sync.Tests
{
    /// <summary>
    /// A POS set up with RabbitMQ settings and its own stand-in, which answers over HTTP and the
    /// broker (Debian's rabbitmq-server on 127.0.0.1) from a copy of the sample data whose server
    /// commands the tests set. The POS reaches S3 at moto_server on 127.0.0.1 (README: tests).
    /// </summary>
    public sealed class BrokerCommandsFixture : IDisposable
    {
        public const string RabbitUri = "amqp://guest:guest@127.0.0.1:5672/";
        public const string S3Endpoint = "https://127.0.0.1:5000";

        private readonly JObject data;

        public BrokerCommandsFixture()
        {
            Folder = Path.Combine(Path.GetTempPath(), "sync-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            // Main's own command, handed out with its commands reply: offline 1 s after the last exchange.
            data = JObject.Parse(File.ReadAllText(MainServerRun.SampleDataPath));
            data["serverCommands"] = new JArray(new JObject
            {
                ["type"] = "UseSettingsFromMain",
                ["message"] = "Offline after 1 s without exchange",
                ["parameters"] = new JObject { ["offlineThreshold"] = "PT1S" },
                ["revision"] = 1,
            });
            DataPath = Path.Combine(Folder, "data.json");
            File.WriteAllText(DataPath, data.ToString());
            // The AWS SDK of the POS (a child of this process) takes its S3 endpoint from here.
            Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL_S3", S3Endpoint);

            MainServer = new MainServerRun(DataPath, Folder, RabbitUri);
            try
            {
                Pos = new PosRun(Folder, forceHttpSync: false);
                Pos.UpdateSettingsWithBroker(MainServer.Host);
                // With no exchange on the broker yet, the POS asks for commands over HTTP.
                Ready = PosRun.WaitFor(() =>
                    {
                        Pos.ForceGetCommands();
                        return MainServer.Received()["CommandsRequests"].Any();
                    }, TimeSpan.FromSeconds(90))
                    && Pos.SynchronizeUntil(() => Pos.Query("SELECT Id FROM Program").Count > 0);
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// The POS asked for commands and synced.
        internal bool Ready { get; }

        public string Folder { get; }

        public string DataPath { get; }

        internal MainServerRun MainServer { get; }

        internal PosRun Pos { get; }

        /// Adds a command to the stand-in's data file (it reads the file again when it changes).
        public void AddServerCommand(JObject command)
        {
            ((JArray)data["serverCommands"]).Add(command);
            File.WriteAllText(DataPath, data.ToString());
        }

        public void Dispose()
        {
            Pos?.Dispose();
            MainServer.Dispose();
            Directory.Delete(Folder, true);
        }
    }
}
