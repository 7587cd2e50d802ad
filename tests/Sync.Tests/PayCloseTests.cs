using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Sync.Tests
{
    /// <summary>
    /// Paying from a guest's wallet, binding a certificate, closing, refunding, resetting and aborting orders
    /// over the POS API, with the sample data's guest Paula (card 6260, 80 on the Deposit wallet, campaign
    /// "Pay from deposit").
    /// </summary>
    [Collection(PosCollection.Name)]
    public sealed class PayCloseTests
    {
        private const string Card = "6260";
        private static readonly Guid Deposit = new Guid("5f0c3a52-4c1e-4f55-9d3b-1a2b3c4d6b20");
        private static readonly Guid PayFromDeposit = new Guid("5f0c3a52-4c1e-4f55-9d3b-1a2b3c4d6b30");
        private static readonly Guid Certificate = new Guid("5f0c3a52-4c1e-4f55-9d3b-1a2b3c4d6b21");
        private static readonly Guid PayByCertificate = new Guid("5f0c3a52-4c1e-4f55-9d3b-1a2b3c4d6b80");
        private readonly HttpSyncFixture fixture;
        private readonly string token;

        public PayCloseTests(HttpSyncFixture fixture)
        {
            this.fixture = fixture;
            fixture.AssertFirstSyncDone();
            token = Pos.GetAccessToken("pos-demo", "pos-demo-secret");
        }

        private PosRun Pos => fixture.Pos;

        [Fact]
        public void Paid_and_closed_order_lowers_the_balance_the_next_checkin_shows_and_cancel_pay_gives_it_back()
        {
            var order = new Order(100);
            Assert.Equal(80m, DepositBalance(order));
            var transactionId = Guid.NewGuid();

            Pay(order, 30, transactionId);
            Pos.Call("close", new { order }, token);
            var next = new Order(100);
            Assert.Equal(50m, DepositBalance(next));
            var overdraft = Assert.Throws<InvalidOperationException>(() => Pay(next, 60));
            Assert.Contains("10.00 left after all payments", overdraft.Message);

            Pos.Call("cancelPay", new { orderId = order.id, transactionId }, token);
            Assert.Equal(80m, DepositBalance());
        }

        [Fact]
        public void Refund_of_a_closed_order_gives_its_payment_back_and_refund_by_number_checks_the_sum()
        {
            var order = new Order(40);
            DepositBalance(order);
            Pay(order, 20);
            Pos.Call("close", new { order }, token);

            var wrongSum = Assert.Throws<InvalidOperationException>(() =>
                Pos.Call("refundExternal", new { orderNumber = order.number, orderSum = 39, cardSum = 0, cardNumber = Card }, token));
            Assert.Contains($"Order with number {order.number} has different sum", wrongSum.Message);
            Pos.Call("refund", new { orderId = order.id, transactionId = Guid.NewGuid() }, token);
            Assert.Equal(80m, DepositBalance());
        }

        [Fact]
        public void Reset_of_an_open_order_drops_its_unconfirmed_payment_and_the_order_takes_no_more_changes()
        {
            var order = new Order(50);
            DepositBalance(order);
            Pay(order, 25);
            Assert.Single(UnconfirmedPayments(order));

            Pos.Call("reset", new { orderId = order.id }, token);
            Assert.Empty(UnconfirmedPayments(order));
            var update = Assert.Throws<InvalidOperationException>(() => DepositBalance(order));
            Assert.Contains($"Can't update: order {order.id} ({order.number}) is reset", update.Message);
        }

        [Fact]
        public void Abort_of_a_closed_order_stores_an_abort_transaction_with_the_order_sum()
        {
            var order = new Order(35);
            DepositBalance(order);
            Pos.Call("close", new { order }, token);

            Pos.Call("abort", new { orderId = order.id }, token);
            var abort = Pos.Query("SELECT Sum FROM `Transaction` WHERE OrderId = @order AND dtype = 'AbortOrder'", new SQLiteParameter("@order", order.id));
            Assert.Equal(35m, Convert.ToDecimal(Assert.Single(abort)[0]));
        }

        [Fact]
        public void Bound_certificate_is_offered_for_payment_on_the_order()
        {
            var order = new Order(30);
            DepositBalance(order);
            var unknown = Assert.Throws<InvalidOperationException>(() => Pos.Call("bindCertificate", new { orderId = order.id, certificateNumber = "PC-NONE" }, token));
            Assert.Contains("Certificate with number PC-NONE not found.", unknown.Message);

            Pos.Call("bindCertificate", new { orderId = order.id, certificateNumber = "PC-CERT-1" }, token);
            var payments = JObject.Parse(Pos.Call("getPayments", new { orderId = order.id, paymentMarketingCampaigns = new[] { new Guid("5f0c3a52-4c1e-4f55-9d3b-1a2b3c4d6b80") } }, token));
            var certificate = Assert.Single(payments["applicableMarketingCampaignInfos"], i => (Guid)i["walletId"] == new Guid("5f0c3a52-4c1e-4f55-9d3b-1a2b3c4d6b21"));
            Assert.Equal(30m, (decimal)certificate["paymentLimit"]["maxSum"]);
        }

        [Fact]
        public void Cancel_pay_gives_a_certificate_payment_back_on_an_order_without_guest()
        {
            var order = new Order(30);
            Assert.Equal(30m, CertificateLimit(order));
            var transactionId = Guid.NewGuid();
            Pos.Call("pay", new { orderId = order.id, transactionId, payments = new[] { new { walletId = Certificate, sum = 20m } } }, token);
            Assert.Equal(20m, Math.Abs(Convert.ToDecimal(Assert.Single(UnconfirmedPayments(order))[0])));

            Pos.Call("cancelPay", new { orderId = order.id, transactionId }, token);
            Assert.Empty(UnconfirmedPayments(order));
        }

        private List<object[]> UnconfirmedPayments(Order order) =>
            Pos.Query("SELECT Sum FROM TransactionUnconfirmed WHERE OrderId = @order AND dtype = 'PayFromBalanceUnconfirmed'", new SQLiteParameter("@order", order.id));

        private void Pay(Order order, decimal sum, Guid? transactionId = null)
        {
            Pos.Call("pay", new { orderId = order.id, transactionId = transactionId ?? Guid.NewGuid(), payments = new[] { new { walletId = Deposit, sum } } }, token);
        }

        /// <summary>
        /// Saves the order without a guest, binds the certificate PC-CERT-1 (50) to it and answers what it can pay.
        /// </summary>
        private decimal CertificateLimit(Order order)
        {
            Pos.Call("updateOrder", new { order, paymentMarketingCampaigns = new[] { PayByCertificate } }, token);
            Pos.Call("bindCertificate", new { orderId = order.id, certificateNumber = "PC-CERT-1" }, token);
            var payments = JObject.Parse(Pos.Call("getPayments", new { orderId = order.id, paymentMarketingCampaigns = new[] { PayByCertificate } }, token));
            return (decimal)Assert.Single(payments["applicableMarketingCampaignInfos"], i => (Guid)i["walletId"] == Certificate)["paymentLimit"]["maxSum"];
        }

        /// <summary>
        /// Checks the order in with Paula's card and answers what she can pay from the Deposit wallet
        /// (the balance, on an order over it).
        /// </summary>
        private decimal? DepositBalance(Order order = null)
        {
            var result = JObject.Parse(Pos.Call("checkin", new { authData = new { credential = Card, searchScope = 1 }, order = order ?? new Order(100), applicableMarketingCampaignIds = new[] { PayFromDeposit } }, token));
            return (decimal?)result["applicableMarketingCampaignInfos"].SingleOrDefault(i => (Guid)i["walletId"] == Deposit)?["paymentLimit"]["maxSum"];
        }

        /// An order of one item as a front sends it (the engine picks campaigns active at its open time).
        private sealed class Order
        {
            private static readonly Random Numbers = new Random();

            public Order(decimal sum)
            {
                items = new[] { new { id = Guid.NewGuid(), productCode = "PC-SOUP", productName = "Soup", amount = 1, sum, sumAfterDiscount = sum, sumAfterAllDiscounts = sum, productCategory = "Food", tags = new string[0] } };
            }

            public Guid id { get; } = Guid.NewGuid();

            public int number { get; } = Numbers.Next(1000, 1000000);

            public string openTimeString { get; } = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);

            public Guid terminalGroupId { get; } = Guid.NewGuid();

            public object[] items { get; }
        }
    }

    /// <summary>A close that fails while the POS database is held by another writer is retried by RetryCloseRequestJob.</summary>
    public sealed partial class JobsTests
    {
        [Fact]
        public void Close_that_failed_on_a_locked_database_is_saved_and_done_by_the_retry_job()
        {
            fixture.AssertFirstSyncDone();
            var token = Pos.GetAccessToken("pos-demo", "pos-demo-secret");
            var order = new
            {
                id = Guid.NewGuid(),
                number = 41,
                openTimeString = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture),
                terminalGroupId = Guid.NewGuid(),
                items = new[] { new { id = Guid.NewGuid(), productCode = "PC-SOUP", productName = "Soup", amount = 1, sum = 20, sumAfterDiscount = 20, sumAfterAllDiscounts = 20, productCategory = "Food", tags = new string[0] } },
            };
            Pos.Call("checkin", new { authData = new { credential = "6260", searchScope = 1 }, order, applicableMarketingCampaignIds = new Guid[0] }, token);

            using (var connection = new SQLiteConnection($"Data Source={Pos.DatabasePath}"))
            {
                connection.Open();
                new SQLiteCommand("BEGIN IMMEDIATE", connection).ExecuteNonQuery();
                var failed = Assert.Throws<InvalidOperationException>(() => Pos.Call("close", new { order }, token));
                Assert.Contains("Close operation failed", failed.Message);
                new SQLiteCommand("ROLLBACK", connection).ExecuteNonQuery();
            }

            Assert.True(PosRun.WaitFor(() => Pos.Query("SELECT 1 FROM `Transaction` WHERE OrderId = @order AND dtype = 'CloseOrder'", new SQLiteParameter("@order", order.id)).Count == 1,
                TimeSpan.FromSeconds(60)), "The retry job did not close the order. POS log:\n" + Pos.LogTail());
        }
    }
}
