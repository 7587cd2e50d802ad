/*
 * Lets GuestRegistrationSourceCondition act as an IOrderRelatedCondition. Check forwards only the
 * order context to CheckCondition, so the campaign info argument goes unused.
 */
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Conditions;

namespace evreRia.LoyaltyProgramEngine.Orders
{
    public class GuestRegistrationSourceOrderCondition : GuestRegistrationSourceCondition, IOrderRelatedCondition
    {
        public IConditionCheckResult Check(OrderRelatedLoyaltyEngineContext context,
            MarketingCampaignInfo campaignInfo)
        {
            return CheckCondition(context);
        }
    }
}
