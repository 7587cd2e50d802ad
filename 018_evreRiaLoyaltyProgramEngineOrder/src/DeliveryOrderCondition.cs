/*
 * Exposes the base DeliveryCondition through IOrderRelatedCondition: Check forwards the order
 * context and campaign info to the inherited CheckCondition and returns its result.
 */
namespace evreRia.LoyaltyProgramEngine.Orders
{
    using global::LoyaltyProgramEngine;
    using global::LoyaltyProgramEngine.Conditions;

    public class DeliveryOrderCondition : global::LoyaltyProgramEngine.Conditions.DeliveryCondition, IOrderRelatedCondition
    {
        public IConditionCheckResult Check(OrderRelatedLoyaltyEngineContext context, MarketingCampaignInfo campaignInfo)
        => base.CheckCondition(context, campaignInfo);
    }
}
