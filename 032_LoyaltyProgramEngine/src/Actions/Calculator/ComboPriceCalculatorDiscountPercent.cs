/*
 * Prices every collected item at a share of its SumAfterDiscount, with
 * Settings.PriceModificationQuantity giving the percent taken off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Calculator
{
    /// <summary>
    /// Процент скидки
    /// </summary>
    internal class ComboPriceCalculatorDiscountPercent : ComboPriceCalculator
    {
        public ComboPriceCalculatorDiscountPercent(IComboActionSettings settings,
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
            // resultRatio is the share of the price that is kept. For example, with a ratio of
            // 0.85, an item with SumAfterDiscount 300 in two combos yields 255, or 127.5 per combo
            // when isAbsolutePrice is true.
            var resultRatio = (100 - Settings.PriceModificationQuantity) / 100;
            return comboItems.ToDictionary(i => i.OrderItem,
                item => isAbsolutePrice
                    ? item.OrderItem.SumAfterDiscount / amount * resultRatio
                    : item.OrderItem.SumAfterDiscount * resultRatio);
        }
    }
}
