/*
 * Adapts the shared referrer-present condition to IRegistrationCondition, forwarding the
 * registration context and campaign info to the inherited CheckCondition with no further logic.
 */
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.EngineBase;

namespace evreRia.LoyaltyProgramEngine.GuestRegistration.Conditions
{
    public class ReferrerPresentRegistrationCondition : ReferrerPresentCondition, IRegistrationCondition
    {
        public IConditionCheckResult Check(RegistrationLoyaltyContext context, MarketingCampaignInfo campaignInfo) =>
            CheckCondition(context, campaignInfo);
    }
}
