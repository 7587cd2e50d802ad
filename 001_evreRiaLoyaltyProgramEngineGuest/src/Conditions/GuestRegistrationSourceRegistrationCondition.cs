/*
 * Registration-engine wrapper over the shared registration-source condition; unlike the sibling
 * conditions, Check passes only the context to the inherited CheckCondition and does not use
 * campaignInfo.
 */
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.EngineBase;

namespace evreRia.LoyaltyProgramEngine.GuestRegistration.Conditions
{
    public class GuestRegistrationSourceRegistrationCondition : GuestRegistrationSourceCondition, IRegistrationCondition
    {
        /// <summary>
        /// Позволяет запустить преобразованный обработчик условия
        /// </summary>
        public IConditionCheckResult Check(RegistrationLoyaltyContext context, MarketingCampaignInfo campaignInfo) => CheckCondition(context);
    }
}
