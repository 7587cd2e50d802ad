/*
 * Lets OrderTypesCondition act as an IOrderRelatedCondition. Check forwards the order context and
 * campaign info to CheckCondition and returns its result unchanged.
 */
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Conditions;

namespace evreRia.LoyaltyProgramEngine.Orders
{
    public class OrderTypesOrderCondition : OrderTypesCondition, IOrderRelatedCondition
    {
        public IConditionCheckResult Check(OrderRelatedLoyaltyEngineContext context,
            MarketingCampaignInfo campaignInfo)
        {
            return CheckCondition(context, campaignInfo);
        }
    }
}
