/*
 * Exposes the base ProductInOrderCondition through IOrderRelatedCondition, giving its
 * CheckCondition a third argument: an amount paid from the campaign's own wallet, worked out by a
 * private helper before each check runs.
 */
namespace evreRia.LoyaltyProgramEngine.Orders
{
    using System;
    using global::LoyaltyProgramEngine;
    using global::LoyaltyProgramEngine.Conditions;
    using jalneLio.Common.Enums;

    public class ProductInOrderOrderCondition : global::LoyaltyProgramEngine.Conditions.ProductInOrderCondition, IOrderRelatedCondition
     {
        public IConditionCheckResult Check(OrderRelatedLoyaltyEngineContext context, MarketingCampaignInfo campaignInfo)
        => base.CheckCondition(context, campaignInfo,  this.GetSumPaidFromCampaignProductWallet(context, campaignInfo));

        /// <summary>
        /// Returns 0 unless IgnoreFreeItems is set, the campaign has a wallet and that wallet's
        /// program type is Product; the &amp;&amp; order means GetWalletInfo runs only once
        /// WalletId is known non-null, so the cast cannot fail. Example: a recorded sum of -150 for
        /// the wallet yields 150.
        /// </summary>
        decimal GetSumPaidFromCampaignProductWallet(OrderRelatedLoyaltyEngineContext context, MarketingCampaignInfo campaignInfo)
        {
            if (this.settings.CurrentSettings.IgnoreFreeItems && campaignInfo.WalletId != null &&
                context.GetWalletInfo((Guid)campaignInfo.WalletId).ProgramType == ProgramType.Product)
            {
                decimal holdSum;
                // Negated so the base check receives a positive amount when the recorded payment
                // sum is negative; the out hold sum is not used.
                return -context.GetPayFromWalletTransactionsSumOrCount(programType: null, walletId: campaignInfo.WalletId,
                    includeHoldSum: true, holdSum: out holdSum);

            }

            return 0;
        }
    }
}
