using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;

namespace LoyaltyProgramEngine
{
    /// <summary>
    /// Context in which the conditions of an order are checked: claimed items are left out of it.
    /// </summary>
    public interface IOrderConditionContext : IBaseOrderContext, ILoyaltyContext
    {
        IList<LoyaltyOrderItem> OrderItems { get; }

        Certificate Certificate { get; }

        IReadOnlyCollection<IAction> GetPresentBonusActions(Guid conditionId);
    }
}
