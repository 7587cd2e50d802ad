using System;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.WalletOperations
{
    /// <summary>
    /// An operation on a balance (a payment or a refill) made by a campaign.
    /// </summary>
    public interface IBalanceOperationInfo
    {
        IPaymentBalanceInfo BalanceInfo { get; }

        Guid MarketingCampaignId { get; }
    }
}
