/*
 * Lets CouponCondition act as an IOrderRelatedCondition. Check forwards only the order context to
 * CheckCondition, so the campaign info argument does not affect the result.
 */
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Conditions;

namespace evreRia.LoyaltyProgramEngine.Orders
{
    public class CouponOrderCondition : CouponCondition, IOrderRelatedCondition
    {
        public IConditionCheckResult Check(OrderRelatedLoyaltyEngineContext context,
            MarketingCampaignInfo campaignInfo)
        {
            return CheckCondition(context);
        }
    }
}
