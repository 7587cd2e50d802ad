using System;
using System.Collections.Generic;
using evreRia.LoyaltyProgramEngine.GuestRegistration;
using evreRia.LoyaltyProgramEngine.GuestRegistration.Actions;
using evreRia.LoyaltyProgramEngine.GuestRegistration.Conditions;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.EngineBase.Binding;
using Xunit;

namespace Engine.Tests
{
    public class RegistrationLoyaltyEngineTests
    {
        [Fact]
        public void WelcomeBonusCampaignGivesTheNewGuestItsBonus()
        {
            var pos = new PosData();
            var wallet = new WalletInfo(Guid.NewGuid(), "Bonuses", ProgramType.Bonus, true);
            pos.Wallets[wallet.Id] = wallet;
            var guest = PosData.NewGuest();
            // One campaign on the bonus wallet with the welcome bonus action and no conditions;
            // the 150 in the action's JSON settings is the sum asserted below.
            var binding = new ActionConditionBinding<IRegistrationAction, IRegistrationCondition>(Guid.NewGuid(),
                new List<IRegistrationAction>
                {
                    RegistrationEngineItemFactory.Instance.GetAction(Guid.NewGuid(), typeof(WelcomeBonusAction).FullName, "{\"WelcomeBonus\":150}")
                },
                new List<IRegistrationCondition>(), false, PosData.Campaign("Welcome", wallet.Id), 0);
            var context = new RegistrationLoyaltyContext(pos, pos, pos.Organization,
                new List<ActionConditionBinding<IRegistrationAction, IRegistrationCondition>> { binding }, pos.Log, guest, null, true, false);

            var result = RegistrationLoyaltyEngine.Instance.GetRegistrationOperations(context);

            // Assert.Single fails on none or several operations, so the campaign must yield
            // exactly one bonus, for the new guest and on the campaign's wallet.
            var bonus = Assert.Single(result.WelcomeBonusOperations);
            Assert.Equal(150m, bonus.Sum);
            Assert.Equal(guest.Id, bonus.GuestId);
            Assert.Equal(wallet.Id, bonus.Wallet.Id);
        }
    }
}
