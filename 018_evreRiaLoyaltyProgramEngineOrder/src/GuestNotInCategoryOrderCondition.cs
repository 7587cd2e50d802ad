/*
 * Exposes the base GuestNotInCategoryCondition through IOrderRelatedCondition: Check forwards the
 * order context and campaign info to the inherited CheckCondition and returns its result.
 */
namespace evreRia.LoyaltyProgramEngine.Orders
{
    using global::LoyaltyProgramEngine;
    using global::LoyaltyProgramEngine.Conditions;

    public class GuestNotInCategoryOrderCondition : global::LoyaltyProgramEngine.Conditions.GuestNotInCategoryCondition, IOrderRelatedCondition
    {
        public IConditionCheckResult Check(OrderRelatedLoyaltyEngineContext context, MarketingCampaignInfo campaignInfo)
        => base.CheckCondition(context, campaignInfo);
    }
}
