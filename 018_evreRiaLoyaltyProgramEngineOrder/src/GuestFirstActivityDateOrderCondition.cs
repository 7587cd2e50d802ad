/*
 * Exposes the base GuestFirstActivityDateCondition through IOrderRelatedCondition: Check forwards
 * the order context and campaign info to the inherited CheckCondition and returns its result
 * unchanged.
 */
namespace evreRia.LoyaltyProgramEngine.Orders
{
    using global::LoyaltyProgramEngine;
    using global::LoyaltyProgramEngine.Conditions;

    public class GuestFirstActivityDateOrderCondition : global::LoyaltyProgramEngine.Conditions.GuestFirstActivityDateCondition, IOrderRelatedCondition
    {
        public IConditionCheckResult Check(OrderRelatedLoyaltyEngineContext context, MarketingCampaignInfo campaignInfo)
        => base.CheckCondition(context, campaignInfo);
    }
}
