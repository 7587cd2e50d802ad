using System;

namespace LoyaltyProgramEngine.Operations
{
    /// <summary>
    /// An operation that lowers (or, negative, raises) the sum of the order.
    /// </summary>
    public interface IDiscountOperation
    {
        decimal DiscountSum { get; }

        Guid MarketingCampaignId { get; }

        Guid ActionId { get; }
    }
}
