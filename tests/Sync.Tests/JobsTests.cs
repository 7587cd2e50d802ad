using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace Sync.Tests
{
    /// <summary>
    /// The POS's Quartz jobs, each run by its scheduler with the short period set in its config.
    /// </summary>
    public sealed partial class JobsTests : IClassFixture<JobsFixture>
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(90);
        private readonly JobsFixture fixture;

        public JobsTests(JobsFixture fixture)
        {
            this.fixture = fixture;
        }

        private PosRun Pos => fixture.Pos;

        [Fact]
        public void Monitoring_job_sends_the_front_monitoring_data_and_the_metrics_to_main()
        {
            fixture.AssertFirstSyncDone();
            var terminalId = Guid.NewGuid();
            var token = Pos.GetAccessToken("pos-demo", "pos-demo-secret");
            Pos.Call("postFrontMonitoringData", new
            {
                posAvailabilityChangedEvents = new[] { new { crmId = "CRM-1", terminalId, agentId = Guid.NewGuid(), value = true } },
            }, token);

            Assert.True(PosRun.WaitFor(() => fixture.MainServer.Received()["PosStats"].ToString().Contains(terminalId.ToString()), Wait),
                "Main got no front monitoring event. POS log:\n" + Pos.LogTail());
            // The metrics hold the execution time of the call.
            Assert.True(PosRun.WaitFor(() => fixture.MainServer.Received()["PosMetrics"].ToString().Contains("PostFrontMonitoringData"), Wait),
                "Main got no metrics. POS log:\n" + Pos.LogTail());
            // Sent events are no longer kept.
            Assert.Empty(Pos.Query("SELECT Id FROM MonitoringEvent WHERE Event LIKE @terminal", new SQLiteParameter("@terminal", $"%{terminalId}%")));
        }

        [Fact]
        public void Cleanup_job_removes_the_sent_orders_opened_before_the_expiration_period()
        {
            fixture.AssertFirstSyncDone();
            var oldOrderId = CloseOrder(DateTime.Now.AddHours(-2));
            var newOrderId = CloseOrder(DateTime.Now);
            Assert.True(Pos.SynchronizeUntil(() => fixture.MainServer.Received()["Transactions"].Count(t => (Guid?)t["orderId"] == oldOrderId || (Guid?)t["orderId"] == newOrderId) >= 2),
                "Main got no close transactions. POS log:\n" + Pos.LogTail());

            Assert.True(PosRun.WaitFor(() => !OrderTransactions(oldOrderId).Any(), Wait), "The old order is kept. POS log:\n" + Pos.LogTail());
            Assert.NotEmpty(OrderTransactions(newOrderId));
        }

        [Fact]
        public void Log_compressor_job_gzips_the_rotated_logs()
        {
            var logs = Path.Combine(Path.GetDirectoryName(Pos.DatabasePath), "Logs");
            var rotated = Path.Combine(logs, "midaRexPOS.log." + DateTime.Now.AddDays(-3).ToString("yyyy-MM-dd"));
            File.WriteAllText(rotated, "an earlier day's log");
            File.SetLastWriteTime(rotated, DateTime.Now.AddDays(-3));

            Assert.True(PosRun.WaitFor(() => !File.Exists(rotated), Wait), "The log is not compressed. POS log:\n" + Pos.LogTail());
            Assert.True(File.Exists(rotated + ".zip"));
        }

        private Guid CloseOrder(DateTime openTime)
        {
            var order = new
            {
                id = Guid.NewGuid(),
                number = 21,
                openTimeString = openTime.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture),
                terminalGroupId = Guid.NewGuid(),
                items = new[]
                {
                    new { id = Guid.NewGuid(), productCode = "P1", productName = "Soup", amount = 1, sum = 60, sumAfterDiscount = 60, sumAfterAllDiscounts = 60, productCategory = "Food", tags = new string[0] },
                },
            };
            var token = Pos.GetAccessToken("pos-demo", "pos-demo-secret");
            Pos.Call("checkin", new { authData = new { credential = "7001", searchScope = 1 }, order, applicableMarketingCampaignIds = new Guid[0] }, token);
            Pos.Call("close", new { order }, token);
            return order.id;
        }

        private List<object[]> OrderTransactions(Guid orderId) =>
            Pos.Query("SELECT Id FROM `Transaction` WHERE OrderId = @order", new SQLiteParameter("@order", orderId));
    }

    /// <summary>
    /// A POS of its own whose monitoring, cleanup, log compressor and close retry jobs run every few seconds and whose
    /// sent orders expire after an hour, synced over HTTP with the stand-in's sample data.
    /// </summary>
    public sealed class JobsFixture : HttpSyncFixture
    {
        public JobsFixture()
            : base(new Dictionary<string, string>
            {
                ["PosMonitoringJobInterval"] = "5",
                ["CleanupSentDataJobInterval"] = "5",
                ["LogCompressorJobInterval"] = "5",
                ["SentDataExpirationPeriod"] = "01:00:00",
                // For the retry of a failed close: the job every 5 s, a locked database fails in 2 s.
                ["RetryCloseRequestJobInterval"] = "5",
                ["db.command_timeout"] = "2",
            })
        {
        }
    }
}
