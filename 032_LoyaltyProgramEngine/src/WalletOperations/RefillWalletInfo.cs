/*
 * Carries the campaign id, target balance and sum for a wallet refill as an IBalanceOperationInfo.
 * All three values come from the constructor and can still be changed later through their public
 * setters.
 */
using System;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.WalletOperations
{
    public class RefillWalletInfo : IBalanceOperationInfo
    {
        public RefillWalletInfo(Guid marketingCampaignId, IPaymentBalanceInfo balanceInfo, decimal sum)
        {
            MarketingCampaignId = marketingCampaignId;
            BalanceInfo = balanceInfo;
            Sum = sum;
        }

        public IPaymentBalanceInfo BalanceInfo { get; set; }

        public Guid MarketingCampaignId { get; set; }

        public decimal Sum { get; set; }
    }
}
