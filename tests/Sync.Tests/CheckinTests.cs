using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Sync.Tests
{
    /// <summary>
    /// A till checks in and updates orders of the sample guest Anna (card 7001) on the synced campaigns:
    /// "10% off from 100" and "5% bonus for the bonus dish" (product BONUS-6A).
    /// </summary>
    [Collection(PosCollection.Name)]
    public sealed class CheckinTests
    {
        private readonly HttpSyncFixture fixture;

        public CheckinTests(HttpSyncFixture fixture)
        {
            this.fixture = fixture;
        }

        private PosRun Pos => fixture.Pos;

        /// <summary>
        /// Search scope 1 is a card search, the same value GuestsTests calls Card.
        /// </summary>
        private static readonly object AnnasCard = new { credential = "7001", searchScope = 1 };

        /// An order as a till sends it; the engine picks the campaigns active at its open time.
        private static object Order(Guid id, string productCode, decimal sum) => new
        {
            id,
            number = 18,
            openTimeString = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture),
            terminalGroupId = Guid.NewGuid(),
            items = new[] { new { id = Guid.NewGuid(), productCode, productName = productCode, amount = 1, sum, sumAfterDiscount = sum, sumAfterAllDiscounts = sum, productCategory = "Food", tags = new string[0] } },
        };

        /// <summary>
        /// A new token is fetched for every call. An empty reply body becomes an empty JObject, so
        /// indexing yields null instead of failing to parse.
        /// </summary>
        private JObject Call(string operation, object request)
        {
            var text = Pos.Call(operation, request, Pos.GetAccessToken("pos-demo", "pos-demo-secret"));
            return text.Length == 0 ? new JObject() : JObject.Parse(text);
        }

        /// <summary>
        /// Null when the campaign is missing from the result or has no refill sum, so tests can
        /// assert that a campaign gave nothing.
        /// </summary>
        private static JToken Refill(JObject result, string campaignId) =>
            result["applicableMarketingCampaignInfos"].SingleOrDefault(i => (string)i["id"] == campaignId)?["refill"]?["sum"];

        [Fact]
        public void Checkin_with_the_guests_card_over_100_gets_the_campaigns_10_percent_discount()
        {
            fixture.AssertFirstSyncDone();

            // 10% of 150 gives a discount of 15.
            var result = Call("checkin", new { authData = AnnasCard, order = Order(Guid.NewGuid(), "P2", 150), applicableMarketingCampaignIds = new Guid[0] });

            // Checkin gives the till only the birthday of the guest it found (UserDataConverter).
            Assert.NotNull((DateTime?)result["userData"]["birthday"]);
            var program = Assert.Single(result["loyatyResult"]["programResults"]);
            Assert.Equal("10% off from 100", (string)program["name"]);
            Assert.Equal(15m, (decimal)Assert.Single(program["operations"])["discountSum"]);
        }

        [Fact]
        public void UpdateOrder_after_authorize_gets_the_discount_and_the_bonus_of_the_guests_campaigns()
        {
            fixture.AssertFirstSyncDone();
            var orderId = Guid.NewGuid();
            var request = new { order = Order(orderId, "BONUS-6A", 200), chequeGenerationMode = 1, paymentMarketingCampaigns = new Guid[0] };
            // Before authorize the order has no guest, so the bonus campaign gives no refill.
            Assert.Null(Refill(Call("updateOrder", request), "5f0c3a52-4c1e-4f55-9d3b-1a2b3c4d6a30"));

            var authorized = Call("authorize", new { orderId, authData = AnnasCard });
            var result = Call("updateOrder", request);

            Assert.Equal("Anna", (string)authorized["userData"]["name"]);
            // 10% off 200 is 20, which leaves 180 to pay.
            Assert.Equal(20m, (decimal)Assert.Single(result["loyatyResult"]["programResults"].SelectMany(p => p["operations"]))["discountSum"]);
            // 5% of what is left to pay after the discount.
            Assert.Equal(9m, (decimal)Refill(result, "5f0c3a52-4c1e-4f55-9d3b-1a2b3c4d6a30"));
        }

        [Fact]
        public void GetPayments_counts_the_bonus_on_the_full_sum_and_unbinding_the_guest_drops_it()
        {
            fixture.AssertFirstSyncDone();
            var orderId = Guid.NewGuid();
            var request = new { order = Order(orderId, "BONUS-6A", 200), paymentMarketingCampaigns = new Guid[0] };
            Call("updateOrder", request);
            Call("authorize", new { orderId, authData = AnnasCard });

            // Taken while the guest is still bound. Unbinding afterwards must remove both the user
            // data and the refill.
            var payments = Call("getPayments", new { orderId, paymentMarketingCampaigns = new Guid[0] });
            Call("unbindGuestFromOrder", new { orderId });
            var withoutGuest = Call("updateOrder", request);

            // GetPayments ignores discounts: 5% of 200.
            Assert.Equal(10m, (decimal)Refill(payments, "5f0c3a52-4c1e-4f55-9d3b-1a2b3c4d6a30"));
            Assert.Equal(JTokenType.Null, withoutGuest["userData"].Type);
            Assert.Null(Refill(withoutGuest, "5f0c3a52-4c1e-4f55-9d3b-1a2b3c4d6a30"));
        }

        [Fact]
        public void Unknown_card_unknown_order_and_missing_token_get_the_codes_own_errors()
        {
            fixture.AssertFirstSyncDone();

            // The call helper reports HTTP errors as InvalidOperationException with a
            // "service/operation: status" message.
            var unknownCard = Assert.Throws<InvalidOperationException>(() =>
                Call("checkin", new { authData = new { credential = "6A-404", searchScope = 1 }, order = Order(Guid.NewGuid(), "P2", 150), applicableMarketingCampaignIds = new Guid[0] }));
            var unknownOrder = Assert.Throws<InvalidOperationException>(() => Call("authorize", new { orderId = Guid.NewGuid(), authData = AnnasCard }));
            // No token gives 401 rather than the 400 of a known caller with bad data.
            var noToken = Assert.Throws<InvalidOperationException>(() => Pos.Call("checkin", new { authData = AnnasCard, order = Order(Guid.NewGuid(), "P2", 150), applicableMarketingCampaignIds = new Guid[0] }, null));

            Assert.StartsWith("QuarimexService/checkin: 400 ", unknownCard.Message);
            Assert.Contains("User not found within search scope", unknownCard.Message);
            Assert.StartsWith("QuarimexService/authorize: 400 ", unknownOrder.Message);
            Assert.Contains("is not found", unknownOrder.Message);
            Assert.StartsWith("QuarimexService/checkin: 401 ", noToken.Message);
        }

        [Fact]
        public void A_token_before_the_front_sent_the_pos_settings_is_refused_with_the_codes_message()
        {
            // Uses its own folder and POS, to which the front has not yet sent PosSettings,
            // instead of the shared fixture. The folder is removed even when an assertion fails.
            var folder = Path.Combine(Path.GetTempPath(), "checkin-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                using (var pos = new PosRun(folder, forceHttpSync: true))
                {
                    var error = Assert.Throws<InvalidOperationException>(() => pos.GetAccessToken("pos-demo", "pos-demo-secret"));
                    Assert.Contains("PosSettings does not exist", error.Message);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
