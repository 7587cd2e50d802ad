/*
 * Lets OrdersNumberCondition act as an IOrderRelatedCondition. Check forwards the order context
 * and campaign info to CheckCondition and returns the result unchanged.
 */
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Conditions;

namespace evreRia.LoyaltyProgramEngine.Orders
{
    public class OrdersNumberOrderCondition : OrdersNumberCondition, IOrderRelatedCondition
    {
        public IConditionCheckResult Check(OrderRelatedLoyaltyEngineContext context,
            MarketingCampaignInfo campaignInfo)
        {
            return CheckCondition(context, campaignInfo);
        }
    }
}
