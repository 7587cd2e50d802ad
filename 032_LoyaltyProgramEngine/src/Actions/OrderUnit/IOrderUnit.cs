using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.OrderUnit
{
    /// <summary>
    /// Unit зачастую это позиция в заказе + модификаторы, можно провести сравнение с другими условиями
    /// </summary>
    public interface IOrderUnit
    {
        /// <summary>
        /// GetItemsForCalculator returns the unit as a List of OrderItem, the item form that combo
        /// pricing takes.
        /// </summary>
        Guid Id { get; }
        decimal OriginalSum { get; }
        bool IsSatisfies(IComboGroup group);
        bool IsSatisfies(IComboProduct product, string comboSize = null);

        List<OrderItem> GetItemsForCalculator();
    }
}
