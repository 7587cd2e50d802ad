using System.Collections.Generic;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Приветственный бонус: puts the sum of the settings on the campaign's wallet of a guest that
    /// has just registered.
    /// </summary>
    public class WelcomeBonusAction : BaseAction<WelcomeBonusSettings>, IAction
    {
        public bool ChangesOrderSum => false;

        public IEnumerable<BaseOperation> GetOperations(IGuestContext context, OperationFactory factory)
        {
            var sum = InternalSettings.CurrentSettings.WelcomeBonus;
            if (context.GuestId == null || factory.WalletId == null || sum <= 0)
            {
                return NoOperations;
            }

            var wallet = context.GetWalletInfo(factory.WalletId.Value);
            var operation = new WelcomeBonusOperation(context.Rounder.RoundSingle(sum * factory.Multiplier), context.GuestId.Value, Id, wallet);
            return new[] { factory.UpdateMarketingCampaignInfo(operation) };
        }
    }
}
