/*
 * Exposes the base BirthdayCondition through IOrderRelatedCondition: Check forwards the order
 * context and campaign info to the inherited CheckCondition and returns its result as is.
 */
namespace evreRia.LoyaltyProgramEngine.Orders
{
    using global::LoyaltyProgramEngine;
    using global::LoyaltyProgramEngine.Conditions;

    public class BirthdayOrderCondition : global::LoyaltyProgramEngine.Conditions.BirthdayCondition, IOrderRelatedCondition
    {
        public IConditionCheckResult Check(OrderRelatedLoyaltyEngineContext context, MarketingCampaignInfo campaignInfo)
        => base.CheckCondition(context, campaignInfo);
    }

}
