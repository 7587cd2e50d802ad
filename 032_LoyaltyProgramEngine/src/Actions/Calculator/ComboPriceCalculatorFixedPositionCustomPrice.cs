/*
 * Prices each collected item from the SizeMap of the combo product it matched, choosing an entry
 * by combo size, product size and price category. When no entry fits, it falls back to the item's
 * SumAfterDiscount. A null SizeMap, an empty one or an undefined combo size throws inside
 * ToDictionary, which aborts the whole result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Calculator
{
    /// <summary>
    /// Фиксированная цена комбо (размеры) -- цена из группы цен
    /// </summary>
    internal class ComboPriceCalculatorFixedPositionCustomPrice : ComboPriceCalculator
    {
        public ComboPriceCalculatorFixedPositionCustomPrice(IComboActionSettings settings,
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
            return comboItems.ToDictionary(
                i => i.OrderItem,
                item =>
                {
                    if (item.Origin.SizeMap == null)
                    {
                        throw new InvalidOperationException("SizeMap cannot be null for combo product " +
                                                            item.Origin.Mask);
                    }

                    if (!item.Origin.SizeMap.Any())
                    {
                        throw new InvalidOperationException("Empty SizeMap for combo product " + item.Origin.Mask);
                    }

                    // comboSize is null here when no size was selected and none was picked from
                    // the scale.
                    if (comboSize == null)
                    {
                        throw new InvalidOperationException("ComboSize is not defined for " + item.Origin.Mask);
                    }

                    // в карте только элемент с другим размером
                    // в карте нет комбо-размера
                    // ищем без учета размера продукта
                    var candidates = item.Origin.SizeMap;
                    // Three tiers are tried in turn: entries matching both the item's size and the
                    // combo size, then any entry for the combo size, then entries with neither
                    // size set. Sizes are compared ordinally, ignoring case. An empty tier yields
                    // null and the next tier is tried. With a price category, however, a non-empty
                    // tier that lacks a usable entry throws instead of falling through.
                    var sizeMapItem = GetMatchingPriceGroup(
                                  candidates.Where(map => map.ProductSize != null
                                                          && map.ProductSize.Equals(item.OrderItem.Size,
                                                              System.StringComparison.OrdinalIgnoreCase)
                                                          && map.ComboSize != null
                                                          && map.ComboSize.Equals(comboSize,
                                                              System.StringComparison.OrdinalIgnoreCase))
                                          .ToArray(), item, comboSize, priceCategoryId) ?? GetMatchingPriceGroup(
                                  candidates.Where(map => map.ComboSize != null && map.ComboSize.Equals(comboSize,
                                      System.StringComparison.OrdinalIgnoreCase))
                                      .ToArray(), item, comboSize, priceCategoryId) ?? GetMatchingPriceGroup(
                                  candidates.Where(map => map.ComboSize.IsNullOrWhiteSpace() &&
                                                          map.ProductSize.IsNullOrWhiteSpace())
                                      .ToArray(), item, comboSize, priceCategoryId);
                    // For example, an entry Price of 150 with item Amount 2 gives 300, or 150 per
                    // combo when isAbsolutePrice is true and amount is 2. When no entry was found,
                    // the item keeps its SumAfterDiscount.
                    var fixedPrice = sizeMapItem?.Price * item.OrderItem.Amount ?? item.OrderItem.SumAfterDiscount;

                    return isAbsolutePrice ? fixedPrice / amount : fixedPrice;
                });
        }

        /// <summary>
        /// Picks one entry from a tier. It returns null when the tier is empty. With a category, it
        /// returns the entry for that category, else one without a category, else throws. Without a
        /// category, it returns the first uncategorized entry, else the first entry.
        /// </summary>
        private static ComboSizeMapItem GetMatchingPriceGroup(
            ComboSizeMapItem[] candidates,
            OrderItemInCombo item,
            string comboSize,
            Guid? priceCategoryId)
        {
            if (!candidates.Any())
            {
                return null;
            }

            if (priceCategoryId.HasValue)
            {
                var categoryMatch = candidates.FirstOrDefault(m => m.PriceCategoryId == priceCategoryId);
                if (categoryMatch != null)
                {
                    return categoryMatch;
                }

                var withoutCategory = candidates.FirstOrDefault(m => !m.PriceCategoryId.HasValue);
                if (withoutCategory != null)
                {
                    return withoutCategory;
                }

                throw new InvalidOperationException(string.Format(
                    "No suitable price for '{0}', group '{1}', size {2} and priceCategory {3}. Check combo settings.",
                    item.OrderItem.ProductName,
                    item.Origin.Mask,
                    comboSize,
                    priceCategoryId));
            }

            return candidates.FirstOrDefault(m => !m.PriceCategoryId.HasValue) ?? candidates.First();
        }
    }
}
