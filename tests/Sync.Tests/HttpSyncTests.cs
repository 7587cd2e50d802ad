using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Sync.Tests
{
    [Collection(PosCollection.Name)]
    public sealed class HttpSyncTests
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(90);
        private readonly HttpSyncFixture fixture;

        public HttpSyncTests(HttpSyncFixture fixture)
        {
            this.fixture = fixture;
        }

        private PosRun Pos => fixture.Pos;

        [Fact]
        public void Sync_from_an_empty_database_stores_the_programs_guests_and_wallet_balances_of_main()
        {
            fixture.AssertFirstSyncDone();

            Assert.Contains(new object[] { "Bonus club" }, Pos.Query("SELECT Name FROM Program"));
            Assert.Contains(new object[] { "10% off from 100" }, Pos.Query("SELECT Name FROM MarketingCampaign"));
            Assert.Equal(new object[] { "Anna", "Berg" }, Pos.Query("SELECT Name, LastName FROM Guest WHERE Phone = @phone", new SQLiteParameter("@phone", "+4915112345678")).Single());
            var balance = Pos.Query("SELECT w.RawBalance FROM UserWallet w JOIN Guest g ON g.Id = w.GuestId WHERE g.Phone = @phone", new SQLiteParameter("@phone", "+4915112345678")).Single();
            Assert.Equal(250m, Convert.ToDecimal(balance[0]));
        }

        [Fact]
        public void Forced_syncs_and_commands_requests_at_once_each_keep_a_session_of_their_own()
        {
            fixture.AssertFirstSyncDone();

            // Each request starts the background pass (StartLong) or has the running one go again.
            Parallel.For(0, 300, new ParallelOptions { MaxDegreeOfParallelism = 8 }, i =>
            {
                if (i % 2 == 0) Pos.ForceSynchronize();
                else Pos.ForceGetCommands();
            });

            Assert.True(Pos.SynchronizeUntil(() => true), "The POS stopped answering. POS log:\n" + Pos.LogTail());
            string log;
            using (var reader = new StreamReader(new FileStream(Path.Combine(Path.GetDirectoryName(Pos.DatabasePath), "Logs", "LoyaltyPos-full.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                log = reader.ReadToEnd();
            }

            // A pass that joined another one's session fails on its transaction or on the closed session.
            Assert.DoesNotContain("Transaction is not associated with the command's connection", log);
            Assert.DoesNotContain("Session is closed", log);
        }

        [Fact]
        public void Closed_order_transaction_reaches_main_at_the_next_sync_and_is_marked_sent()
        {
            fixture.AssertFirstSyncDone();
            var orderId = Guid.NewGuid();
            var order = new
            {
                id = orderId,
                number = 17,
                terminalGroupId = Guid.NewGuid(),
                items = new[]
                {
                    new { id = Guid.NewGuid(), productCode = "P1", productName = "Soup", amount = 2, sum = 120, sumAfterDiscount = 120, sumAfterAllDiscounts = 120, productCategory = "Food", tags = new string[0] },
                },
            };
            var token = Pos.GetAccessToken("pos-demo", "pos-demo-secret");
            Pos.Call("checkin", new { authData = new { credential = "7001", searchScope = 1 }, order, applicableMarketingCampaignIds = new Guid[0] }, token);
            Pos.Call("close", new { order }, token);

            Assert.True(Pos.SynchronizeUntil(() => fixture.MainServer.Received()["Transactions"]
                    .Any(t => (string)t["transactionType"] == "CloseOrderTransaction" && (Guid?)t["orderId"] == orderId)),
                "Main got no close transaction. POS log:\n" + Pos.LogTail());
            Assert.True(PosRun.WaitFor(() => Pos.Query(
                    "SELECT s.IsExported FROM TransactionExchangeState s JOIN `Transaction` t ON t.Id = s.Id WHERE t.OrderId = @order AND t.dtype = 'CloseOrder'",
                    new SQLiteParameter("@order", orderId)).SingleOrDefault()?[0] as long? == 1, Wait),
                "The transaction is not marked sent. POS log:\n" + Pos.LogTail());
        }
    }
}
