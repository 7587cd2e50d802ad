/*
 * Makes the shared birthday condition usable by the registration engine; Check passes the
 * registration context and campaign info to the inherited CheckCondition.
 */
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.EngineBase;

namespace evreRia.LoyaltyProgramEngine.GuestRegistration.Conditions
{
    public class BirthdayRegistrationCondition : BirthdayCondition, IRegistrationCondition
    {
        public IConditionCheckResult Check(RegistrationLoyaltyContext context, MarketingCampaignInfo campaignInfo) => CheckCondition(context, campaignInfo);
    }
}
