using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;

namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Carries separate templates for an identified guest and an anonymous order.
    /// </summary>
    public interface IChequeAction : IAction
    {
        /// <summary>
        /// Шаблон для гостя
        /// </summary>
        string GetGuestChequeTemplate();
        /// <summary>
        /// Шаблон для анонима
        /// </summary>
        string GetAnonymousChequeTemplate();
    }
}
