using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Sync.Tests
{
    /// <summary>
    /// The sample data's synced "Lunch combo" (category "Lunch combos"): a burger (PC-BURGER, 2 extra) and a
    /// drink (PC-COLA) for a fixed 12, offered when a burger is in the order.
    /// </summary>
    [Collection(PosCollection.Name)]
    public sealed class CombosTests
    {
        private static readonly Guid Combo = new Guid("5f0c3a52-4c1e-4f55-9d3b-1a2b3c4d6b53");
        private static readonly Guid BurgerGroup = new Guid("5f0c3a52-4c1e-4f55-9d3b-1a2b3c4d6b54");
        private static readonly Guid DrinkGroup = new Guid("5f0c3a52-4c1e-4f55-9d3b-1a2b3c4d6b55");
        private readonly HttpSyncFixture fixture;
        private readonly string token;

        /// <summary>
        /// Runs before every test: waits for the first sync and fetches a token that all calls in
        /// the test reuse.
        /// </summary>
        public CombosTests(HttpSyncFixture fixture)
        {
            this.fixture = fixture;
            fixture.AssertFirstSyncDone();
            token = Pos.GetAccessToken("pos-demo", "pos-demo-secret");
        }

        private PosRun Pos => fixture.Pos;

        [Fact]
        public void Combo_of_burger_and_cola_costs_the_fixed_price_plus_the_burgers_extra()
        {
            var burger = new { comboGroupId = BurgerGroup, orderItemWithModifiers = new[] { Item("PC-BURGER", 10) } };
            var cola = new { comboGroupId = DrinkGroup, orderItemWithModifiers = new[] { Item("PC-COLA", 5) } };

            // The fixed 12 plus the burger's extra 2 gives 14. The items' own sums of 10 and 5 do
            // not count.
            Assert.Equal(14m, decimal.Parse(Pos.Call("getComboPrice", new { comboSourceActionId = Combo, groups = new[] { burger, cola } }, token), CultureInfo.InvariantCulture));
            Assert.Equal(2m, decimal.Parse(Pos.Call("getComboProductPrice", new { comboSourceActionId = Combo, group = burger }, token), CultureInfo.InvariantCulture));
            // With only the burger group filled, the drink group is the one reported as
            // incorrectly filled.
            var withoutDrink = JObject.Parse(Pos.Call("checkAndGetComboPrice", new { comboSourceActionId = Combo, groups = new[] { burger } }, token));
            Assert.Equal(DrinkGroup, (Guid)Assert.Single(withoutDrink["incorrectlyFilledGroups"]));
        }

        [Fact]
        public void Optimal_combos_of_an_order_with_burger_and_cola_put_both_into_the_lunch_combo()
        {
            var order = new
            {
                id = Guid.NewGuid(),
                number = 31,
                openTimeString = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture),
                terminalGroupId = Guid.NewGuid(),
                items = new[] { Item("PC-BURGER", 10), Item("PC-COLA", 5) },
            };
            // Checkin stores the order on the POS, so getOptimalCombos can find it by id.
            Pos.Call("checkin", new { authData = new { credential = "6260", searchScope = 1 }, order, applicableMarketingCampaignIds = new Guid[0] }, token);

            var result = JObject.Parse(Pos.Call("getOptimalCombos", new { orderId = order.id, paymentMarketingCampaigns = new Guid[0] }, token));
            Assert.True((bool)result["isOptimal"]);
            var combo = Assert.Single(result["programResults"].SelectMany(p => p["availableCombos"]));
            Assert.Equal(Combo, (Guid)combo["specificationId"]);
            // Ordered by Guid so the result order does not matter. The expected array has to be
            // written in that same sorted order.
            Assert.Equal(new[] { BurgerGroup, DrinkGroup }, combo["orderItemIds"].Select(i => (Guid)i["Key"]).OrderBy(g => g));
        }

        private static object Item(string code, decimal sum) => new
        {
            id = Guid.NewGuid(), productCode = code, productName = code, amount = 1, sum, sumAfterDiscount = sum, sumAfterAllDiscounts = sum,
            productCategory = "Food", tags = new string[0],
        };
    }
}
