/*
 * Exposes the base ManualCondition through IOrderRelatedCondition: Check hands only the order
 * context to the inherited CheckCondition, leaving the campaign info argument out.
 */
namespace evreRia.LoyaltyProgramEngine.Orders
{
    using global::LoyaltyProgramEngine;
    using global::LoyaltyProgramEngine.Conditions;

    public class ManualOrderCondition : global::LoyaltyProgramEngine.Conditions.ManualCondition, IOrderRelatedCondition
    {
        public IConditionCheckResult Check(OrderRelatedLoyaltyEngineContext context, MarketingCampaignInfo campaignInfo)
        => base.CheckCondition(context);
    }
}
