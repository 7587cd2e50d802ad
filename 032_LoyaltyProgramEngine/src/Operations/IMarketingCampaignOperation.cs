using System;

namespace LoyaltyProgramEngine.Operations
{
    /// <summary>
    /// An operation listed under its marketing campaign in the loyalty result.
    /// </summary>
    public interface IMarketingCampaignOperation
    {
        Guid MarketingCampaignId { get; }

        string BillComment { get; }
    }
}
