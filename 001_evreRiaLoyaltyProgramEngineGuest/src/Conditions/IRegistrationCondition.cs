using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.Conditions;

namespace evreRia.LoyaltyProgramEngine.GuestRegistration.Conditions
{
    /// <summary>
    /// Интерфейс для всех условий для типа маркетинговой кампани "Регистрация"
    /// </summary>
    public interface IRegistrationCondition : ICondition
    {
        /// <summary>
        /// Определяет выполняется ли условие в текущем контексте выполнения
        /// </summary>
        IConditionCheckResult Check(RegistrationLoyaltyContext context, MarketingCampaignInfo campaignInfo);
    }
}
