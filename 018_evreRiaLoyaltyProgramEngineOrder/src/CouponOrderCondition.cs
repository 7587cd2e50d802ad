/*
 * Exposes the base CouponCondition through IOrderRelatedCondition: Check hands only the order
 * context to the inherited CheckCondition, leaving the campaign info argument out.
 */
namespace evreRia.LoyaltyProgramEngine.Orders
{
    using global::LoyaltyProgramEngine;
    using global::LoyaltyProgramEngine.Conditions;

    public class CouponOrderCondition : global::LoyaltyProgramEngine.Conditions.CouponCondition, IOrderRelatedCondition
    {
        public IConditionCheckResult Check(OrderRelatedLoyaltyEngineContext context, MarketingCampaignInfo campaignInfo)
        => base.CheckCondition(context);
    }
}
