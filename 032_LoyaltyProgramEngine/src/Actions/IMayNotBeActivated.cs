using System.Collections.Generic;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Действие может не активироваться
    /// </summary>
    public interface IMayNotBeActivated : IAction
    {
        /// <summary>
        /// Было действие активировано
        /// </summary>
        /// <param name="appliedOperations"></param>
        /// <returns></returns>
        bool WasActivated(ICollection<BaseOperation> appliedOperations);
    }
}
