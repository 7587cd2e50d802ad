/*
 * Exposes the base GuestRegistrationSourceCondition through IOrderRelatedCondition: Check hands
 * only the order context to the inherited CheckCondition; the campaign info argument is not passed
 * on.
 */
namespace evreRia.LoyaltyProgramEngine.Orders
{
    using global::LoyaltyProgramEngine;
    using global::LoyaltyProgramEngine.Conditions;

    public class GuestRegistrationSourceOrderCondition : global::LoyaltyProgramEngine.Conditions.GuestRegistrationSourceCondition, IOrderRelatedCondition
    {
        public IConditionCheckResult Check(OrderRelatedLoyaltyEngineContext context, MarketingCampaignInfo campaignInfo)
        => base.CheckCondition(context);
    }
}
