using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Sync.Tests
{
    /// <summary>
    /// The POS guests API (QuarimexGuestsService) on the guests, cards and certificates main sent
    /// (sample data: Bruno with card 7601 and 80 bonuses, Clara, Dora, Emil, certificates C6C01..03,
    /// the campaign "Welcome bonus 30").
    /// </summary>
    [Collection(PosCollection.Name)]
    public sealed class GuestsTests
    {
        /// <summary>
        /// Search scopes of the guests API: 1 searches by card track, 8 by phone.
        /// </summary>
        private const int Card = 1, Phone = 8;
        private const string Bruno = "+4915112346001", Clara = "+4915112346002", Dora = "+4915112346003", Emil = "+4915112346004";
        private readonly HttpSyncFixture fixture;

        public GuestsTests(HttpSyncFixture fixture)
        {
            this.fixture = fixture;
            // The POS is shared by the whole collection, so each test that changes data uses its
            // own guest, card or certificate.
            fixture.AssertFirstSyncDone();
        }

        private PosRun Pos => fixture.Pos;

        [Fact]
        public void Registered_guest_gets_the_welcome_bonus_is_found_by_phone_and_reaches_main_at_the_next_sync()
        {
            const string phone = "+4915112346010";
            // personalDataConsent 1 marks consent as given.
            Call("registerGuest", new { name = "Erik", surname = "Lang", phoneNumber = phone, personalDataConsent = 1 });

            Assert.Equal("Erik", (string)Find(phone, Phone)["userData"]["name"]);
            var wallets = Call("getUserWallets", new { authData = new { credential = phone, searchScope = Phone } })["userWallets"];
            // The new guest's only credit is the 30 from "Welcome bonus 30", kept in the "Bonus
            // club" wallet.
            Assert.Equal(30m, (decimal)Assert.Single(wallets, w => (string)w["name"] == "Bonus club")["balance"]);
            // Syncs repeatedly until main has received the guest with this phone.
            Assert.True(Pos.SynchronizeUntil(() => fixture.MainServer.Received()["Guests"].Any(g => (string)g["phone"] == phone)),
                "Main got no new guest. POS log:\n" + Pos.LogTail());
        }

        [Fact]
        public void Guest_without_phone_and_card_is_not_registered()
        {
            // An empty phone and a card of only whitespace both count as missing.
            var e = Assert.Throws<InvalidOperationException>(() => Call("registerGuest", new { name = "Nobody", phoneNumber = "", cardNumber = " " }));

            Assert.Contains("Can not register guest without PhoneNumber and CardNumber", e.Message);
        }

        [Fact]
        public void Guest_is_found_by_card_track()
        {
            var result = Find("7601", Card);

            Assert.Equal("Bruno", (string)result["userData"]["name"]);
            Assert.Equal("7601", (string)result["cardNumber"]);
        }

        [Fact]
        public void Card_bound_to_a_phone_finds_that_guest()
        {
            // After this, card 7602 belongs to Clara for every later test in the collection.
            Call("bindCardToPhone", new { cardNumber = "7602", phoneNumber = Clara });

            Assert.Equal("Clara", (string)Find("7602", Card)["userData"]["name"]);
        }

        /// <summary>
        /// A blank phone, a malformed phone, and a card already bound to another guest are each
        /// refused with their own message.
        /// </summary>
        [Theory]
        [InlineData("7603", " ", "Phone number must be set")]
        [InlineData("7603", "12-34", "Customer phone number is invalid")]
        [InlineData("7601", Clara, "Card with track 7601 already exists.")]
        public void Binding_a_card_to_a_phone_refuses_what_the_code_checks(string card, string phone, string error)
        {
            var e = Assert.Throws<InvalidOperationException>(() => Call("bindCardToPhone", new { cardNumber = card, phoneNumber = phone }));

            Assert.Contains(error, e.Message);
        }

        [Fact]
        public void User_wallets_show_the_balance_main_sent()
        {
            var result = Call("getUserWallets", new { authData = new { credential = Bruno, searchScope = Phone } });

            Assert.Equal("Falk", (string)result["userData"]["lastName"]);
            Assert.Equal(80m, (decimal)Assert.Single(result["userWallets"], w => (string)w["name"] == "Bonus club")["balance"]);
        }

        [Fact]
        public void Certificate_activated_for_a_guest_is_active_and_his()
        {
            // C6C01 starts inactive with a balance of 50. Activating it with Dora's phone makes
            // her the owner, shown surname first.
            var before = Call("getCertificateInfo", new { number = "C6C01" });
            Assert.Equal(50m, (decimal)before["balance"]);
            Assert.True((bool)before["cardData"]["isInactive"]);

            Call("activateCertificate", new { certificateNumber = "C6C01", authData = new { credential = Dora, searchScope = Phone } });

            var after = Call("getCertificateInfo", new { number = "C6C01" });
            Assert.False((bool)after["cardData"]["isInactive"]);
            Assert.Equal("Hahn Dora", (string)after["cardData"]["ownerName"]);
        }

        /// <summary>
        /// C6C02 is already active, C6C03 is blocked and C6C99 does not exist.
        /// </summary>
        [Theory]
        [InlineData("C6C02", "is already activated")]
        [InlineData("C6C03", "was blocked on")]
        [InlineData("C6C99", "Certificate C6C99 not found.")]
        public void Only_an_inactive_certificate_is_activated(string number, string error)
        {
            var e = Assert.Throws<InvalidOperationException>(() => Call("activateCertificate", new { certificateNumber = number }));

            Assert.Contains(error, e.Message);
        }

        [Fact]
        public void Referrer_set_for_a_guest_is_its_referrer_info()
        {
            // The referrer is found by card 7601.
            var set = Call("setReferrer", new { guestAuthData = new { credential = Dora, searchScope = Phone }, referrerAuthData = new[] { new { credential = "7601", searchScope = Card } } });

            Assert.Equal("Bruno Falk", (string)set["fullName"]);
            Assert.Equal(Bruno, (string)Call("getReferrerInfo", new { credential = Dora, searchScope = Phone })["phone"]);
        }

        [Fact]
        public void Referrer_given_by_its_main_server_id_is_kept()
        {
            // Here the referrer is given by its main server id instead of auth data.
            var set = Call("setReferrer", new { guestAuthData = new { credential = Emil, searchScope = Phone }, referrerId = new Guid("5f0c3a52-4c1e-4f55-9d3b-1a2b3c4d6c60") });

            Assert.Equal("Bruno Falk", (string)set["fullName"]);
            Assert.Equal(Bruno, (string)Call("getReferrerInfo", new { credential = Emil, searchScope = Phone })["phone"]);
        }

        [Fact]
        public void Referrer_set_for_a_guest_main_sent_reaches_main_at_the_next_sync()
        {
            const string frida = "+4915112346601";
            // Frida is a guest main sent, so the change must travel back to main at a later sync.
            Call("setReferrer", new { guestAuthData = new { credential = frida, searchScope = Phone }, referrerAuthData = new[] { new { credential = "7601", searchScope = Card } } });

            Assert.True(Pos.SynchronizeUntil(() => fixture.MainServer.Received()["Guests"].Any(g =>
                    (string)g["phone"] == frida && (string)g["referrerId"] == "5f0c3a52-4c1e-4f55-9d3b-1a2b3c4d6c60")),
                "Main got no referrer for Frida. POS log:\n" + Pos.LogTail());
        }

        /// <summary>
        /// Self-reference, an unknown referrer and an unknown guest each give a distinct error.
        /// </summary>
        [Theory]
        [InlineData(Clara, Clara, "Guest can't be own referrer")]
        [InlineData(Clara, "+4915112346999", "Referrer was not found")]
        [InlineData("+4915112346999", Clara, "Guest was not found")]
        public void Referrer_must_be_another_known_guest(string guest, string referrer, string error)
        {
            var e = Assert.Throws<InvalidOperationException>(() => Call("setReferrer",
                new { guestAuthData = new { credential = guest, searchScope = Phone }, referrerAuthData = new[] { new { credential = referrer, searchScope = Phone } } }));

            Assert.Contains(error, e.Message);
        }

        private JObject Find(string credential, int scope) => Call("tryFindGuest", new { credential, searchScope = scope });

        /// <summary>
        /// A new token is fetched for every call. An empty reply body gives null instead of a parse
        /// failure.
        /// </summary>
        private JObject Call(string operation, object request)
        {
            var text = Pos.CallGuests(operation, request, Pos.GetAccessToken("pos-demo", "pos-demo-secret"));
            return string.IsNullOrEmpty(text) ? null : JObject.Parse(text);
        }
    }
}
