/*
 * Spreads a fixed combo price over the collected items in proportion to each item's
 * SumAfterDiscount plus its product's PriceModificationAmount surcharge, where a null surcharge
 * counts as zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Calculator
{
    /// <summary>
    /// Фиксированная цена комбо (размеры)
    /// </summary>
    internal class ComboPriceCalculatorFixedPrice : ComboPriceCalculator
    {
        public ComboPriceCalculatorFixedPrice(IComboActionSettings settings,
            decimal minDenomination,
            int decimalPartLength)
            : base(
                settings,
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
            // multiplier scales the fixed price to the whole quantity unless prices are per combo.
            // Surcharges are likewise weighted by item Amount, and divided by amount in per-combo
            // mode.
            decimal multiplier = isAbsolutePrice ? 1 : amount;
            var items = comboItems.Select(i => i.OrderItem).ToList();
            var priceModificationSum = comboItems.Sum(itemInCombo =>
                itemInCombo.Origin.PriceModificationAmount.GetValueOrDefault() *
                (isAbsolutePrice ? itemInCombo.OrderItem.Amount / amount : itemInCombo.OrderItem.Amount));
            var itemsBasePriceSum = items.Sum(oi => oi.SumAfterDiscount);
            var itemsBasePriceWithAddedModifications = itemsBasePriceSum + priceModificationSum;
            // Guards the division below; in this case the items keep their SumAfterDiscount
            // unchanged.
            if (itemsBasePriceWithAddedModifications == 0 || multiplier == 0)
            {
                return comboItems.ToDictionary(
                    itemInCombo => itemInCombo.OrderItem,
                    itemInCombo => itemInCombo.OrderItem.SumAfterDiscount);
            }

            // The resulting prices sum to the fixed price times multiplier plus all surcharges.
            // For example, with amount 1, items at 200 and 100 with surcharges 0 and 30, and a
            // fixed price of 250, the discount is 50. It is split 200/330 and 130/330, giving
            // prices of about 169.70 and 110.30, which total 280.
            var basicDiscountSum = itemsBasePriceSum - Settings.PriceModificationQuantity * multiplier;

            return comboItems.ToDictionary(
                itemInCombo => itemInCombo.OrderItem,
                itemInCombo =>
                {
                    var orderItemBasePriceWithPriceModifications =
                        itemInCombo.OrderItem.SumAfterDiscount +
                        itemInCombo.Origin.PriceModificationAmount.GetValueOrDefault() *
                        (isAbsolutePrice ? itemInCombo.OrderItem.Amount / amount : itemInCombo.OrderItem.Amount);
                    var percentageOfSum = orderItemBasePriceWithPriceModifications /
                                          itemsBasePriceWithAddedModifications;
                    return orderItemBasePriceWithPriceModifications - basicDiscountSum * percentageOfSum;
                });
        }
    }
}
