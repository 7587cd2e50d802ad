/*
 * Exposes the base ReferrerPresentCondition through IOrderRelatedCondition: Check forwards the
 * order context and campaign info to the inherited CheckCondition and returns its result.
 */
namespace evreRia.LoyaltyProgramEngine.Orders
{
    using global::LoyaltyProgramEngine;
    using global::LoyaltyProgramEngine.Conditions;

    public class ReferrerPresentOrderCondition : global::LoyaltyProgramEngine.Conditions.ReferrerPresentCondition, IOrderRelatedCondition
    {
        public IConditionCheckResult Check(OrderRelatedLoyaltyEngineContext context, MarketingCampaignInfo campaignInfo)
        => base.CheckCondition(context, campaignInfo);
    }
}
