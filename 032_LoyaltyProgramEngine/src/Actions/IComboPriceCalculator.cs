/*
 * Contract that checks combo group contents and returns a price for each order item. Groups that
 * fail the check come back in the out collection, next to the price dictionary.
 */
using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions
{
    public interface IComboPriceCalculator
    {
        /// <summary>
        /// comboSize and priceCategoryId default to null, so callers without sized combos or price
        /// categories can omit them.
        /// </summary>
        Dictionary<OrderItem, decimal> CheckAndGetPrices(
            Dictionary<Guid, OrderItem[]> comboGroups,
            out ICollection<Guid> incorrectGroups,
            bool isAbsolutePrice,
            // Размер комбо
            string comboSize = null, Guid? priceCategoryId = null);
    }
}
