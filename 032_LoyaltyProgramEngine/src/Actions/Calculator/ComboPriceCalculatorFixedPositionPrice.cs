/*
 * Gives every collected item the fixed price Settings.PriceModificationQuantity for each unit of
 * its quantity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Calculator
{
    /// <summary>
    /// Фиксированная цена комбо (позиции)
    /// </summary>
    internal class ComboPriceCalculatorFixedPositionPrice : ComboPriceCalculator
    {
        public ComboPriceCalculatorFixedPositionPrice(IComboActionSettings settings,
            decimal minDenomination,
            int decimalPartLength)
            : base(settings,
                minDenomination,
                decimalPartLength)
        {
        }

        protected override Dictionary<OrderItem, decimal> GetPrices(
            ICollection<OrderItemInCombo> comboItems,
            decimal amount,
            bool isAbsolutePrice,
            string comboSize = null,
            Guid? priceCategoryId = null)
        {
            var fixedPrice = Settings.PriceModificationQuantity;

            // The item's own sum is ignored. For example, a fixed price of 100 and item Amount 2
            // give 200, or 100 per combo when isAbsolutePrice is true and the combo count is 2.
            return comboItems.ToDictionary(
                i => i.OrderItem,
                item => isAbsolutePrice ? fixedPrice * item.OrderItem.Amount / amount : fixedPrice * item.OrderItem.Amount);
        }
    }
}
