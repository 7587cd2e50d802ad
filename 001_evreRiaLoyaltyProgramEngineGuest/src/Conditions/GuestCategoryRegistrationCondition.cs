/*
 * Registration-engine wrapper over the shared guest-category condition; Check forwards the context
 * and campaign info unchanged to the inherited CheckCondition.
 */
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.EngineBase;

namespace evreRia.LoyaltyProgramEngine.GuestRegistration.Conditions
{
    public class GuestCategoryRegistrationCondition : GuestCategoryCondition, IRegistrationCondition
    {
        public IConditionCheckResult Check(RegistrationLoyaltyContext context, MarketingCampaignInfo campaignInfo) => CheckCondition(context, campaignInfo);
    }
}
