using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Counter;
using jalneLio.Common.Exceptions;
using Brarovo.Framework.Common;
using IGuestCounterLoyaltyContext = LoyaltyProgramEngine.Context.IGuestCounterLoyaltyContext;
using MarketingCampaignInfo = LoyaltyProgramEngine.MarketingCampaignInfo;

namespace LoyaltyProgramEngine.Conditions
{
    public abstract class BaseOrderSumHistoryCondition : BaseCondition<OrderSumConditionHistorySettings>
    {
    }

    /// <summary>
    /// Adds a history period to the order-sum settings for checks over past order sums.
    /// </summary>
    public sealed class OrderSumConditionHistorySettings: OrderSumConditionSettings
    {
        public OrderHistoryPeriod Period;
    }
}
