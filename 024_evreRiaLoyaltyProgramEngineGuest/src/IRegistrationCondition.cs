/*
 * Extends the engine's general condition contract with a check that takes a registration context
 * and campaign information.
 */
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context.Condition;

namespace evreRia.LoyaltyProgramEngine.GuestRegistration.Conditions
{
    public interface IRegistrationCondition : ICondition
    {
        /// <summary>
        /// Each implementation reports its outcome as a check result rather than a plain boolean.
        /// </summary>
        IConditionCheckResult Check(RegistrationLoyaltyContext context, MarketingCampaignInfo campaignInfo);
    }
}
