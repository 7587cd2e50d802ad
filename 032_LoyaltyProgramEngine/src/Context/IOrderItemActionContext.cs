using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Context.Action;

namespace LoyaltyProgramEngine.Context
{
    /// <summary>
    /// Context of the actions that work on single items: claimed items are left out of it.
    /// </summary>
    public interface IOrderItemActionContext : IGuestContext
    {
        Order Order { get; }

        IList<LoyaltyOrderItem> OrderItems { get; }

        ISet<Guid> CombosInOrder { get; }

        bool IsSplitBill { get; }

        Guid? PriceCategoryId { get; }

        /// <summary>
        /// How many times the action's binding holds when the item costs newPrice.
        /// </summary>
        int CalcActionMultiplierWithDiscount(LoyaltyOrderItem affectedOrderItem, decimal newPrice, IAction action);
    }
}
