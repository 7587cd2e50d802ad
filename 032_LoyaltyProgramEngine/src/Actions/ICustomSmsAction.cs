using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;

namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Интерфейс для действия SendSms
    /// </summary>
    public interface ICustomSmsAction : IAction
    {
        /// <summary>
        /// Template source for the SMS text built for this action.
        /// </summary>
        string GetSmsTemplate();
    }
}
