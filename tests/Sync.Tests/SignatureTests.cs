using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Quarimex.Server.Contracts.Data.Consts;
using RabbitMQ.Client;
using Xunit;

namespace Sync.Tests
{
    /// <summary>
    /// Over RabbitMQ the POS checks that a reply is signed with the key its main server hands out.
    /// Debian's rabbitmq-server with its guest user on 127.0.0.1 (README).
    /// </summary>
    public sealed class SignatureTests : IDisposable
    {
        private const string RabbitUri = "amqp://guest:guest@127.0.0.1:5672/";
        private readonly string folder = Path.Combine(Path.GetTempPath(), "sync-tests-" + Guid.NewGuid().ToString("N"));

        public SignatureTests()
        {
            Directory.CreateDirectory(folder);
        }

        [Fact]
        public void Reply_signed_with_a_key_main_did_not_hand_out_is_refused()
        {
            // The sample data without its command to sync over HTTP: with a broker the POS syncs through it.
            var data = JObject.Parse(File.ReadAllText(MainServerRun.SampleDataPath));
            data["serverCommands"] = new JArray();
            var dataPath = Path.Combine(folder, "data.json");
            File.WriteAllText(dataPath, data.ToString());

            // The POS's main server answers HTTP; another one, with a key of its own, answers on the broker.
            using (var main = new MainServerRun(dataPath, folder))
            using (var other = new MainServerRun(dataPath, folder, RabbitUri))
            using (var pos = new PosRun(folder, forceHttpSync: false))
            {
                pos.UpdateSettingsWithBroker(main.Host);
                // The POS has no exchange on the broker yet, so it asks its main server for commands over HTTP.
                Assert.True(PosRun.WaitFor(() =>
                {
                    pos.ForceGetCommands();
                    return main.Received()["CommandsRequests"].Any();
                }, TimeSpan.FromSeconds(90)), "No commands request. POS log:\n" + pos.LogTail());

                // The POS's exchange, bound to the sync queue as the main server binds it.
                var posId = new Guid((byte[])pos.Query("SELECT Id FROM DBVersion").Single()[0]);
                var exchange = RabbitMq.BuildPosExchangeName(posId);
                using (var connection = new ConnectionFactory { Uri = new Uri(RabbitUri) }.CreateConnection())
                using (var channel = connection.CreateModel())
                {
                    channel.ExchangeDeclare(exchange, ExchangeType.Direct, durable: true);
                    channel.QueueDeclare(RabbitMq.UniformSynchronizeQueueName, RabbitMq.SynchronizeQueueDurable, false, false, null);
                    channel.QueueBind(RabbitMq.UniformSynchronizeQueueName, exchange, RabbitMq.UniformSynchronizeQueueName);
                    try
                    {
                        Assert.True(pos.SynchronizeUntil(() => ((string)pos.Ping()["lastSyncError"])?.Contains("signature verification failed") == true),
                            "The reply was not refused. POS log:\n" + pos.LogTail());
                        Assert.Contains(other.Received()["SyncRequests"], r => (Guid?)r["posId"] == posId);
                        Assert.Empty(pos.Query("SELECT Id FROM Program"));
                    }
                    finally
                    {
                        channel.ExchangeDelete(exchange);
                    }
                }
            }
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }
    }
}
