/*
 * Lets ManualCondition act as an IOrderRelatedCondition. Check forwards only the order context to
 * CheckCondition, so the campaign info argument is ignored.
 */
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Conditions;

namespace evreRia.LoyaltyProgramEngine.Orders
{
    public class ManualOrderCondition : ManualCondition, IOrderRelatedCondition
    {
        public IConditionCheckResult Check(OrderRelatedLoyaltyEngineContext context,
            MarketingCampaignInfo campaignInfo)
        {
            return CheckCondition(context);
        }
    }
}
