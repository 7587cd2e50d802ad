/*
 * Prices each item of a combo, lowering only the items a subclass selects by the settings'
 * percentage. Items are first grouped into root positions, each made of a dish with its modifiers
 * and compound components. The groups are sorted cheapest first and passed to GetItem, which
 * chooses the items that get the percent.
 */
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Context;
using Brarovo.Framework.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LoyaltyProgramEngine.Actions.Calculator
{
    internal abstract class ComboPriceCalculatorOneProductDiscountPercent : ComboPriceCalculator
    {
        protected ComboPriceCalculatorOneProductDiscountPercent(IComboActionSettings settings, decimal minDenomination, int decimalPartLength) : base(settings, minDenomination, decimalPartLength)
        {
        }

        protected override Dictionary<OrderItem, decimal> GetPrices(ICollection<OrderItemInCombo> comboItems, decimal amount, bool isAbsolutePrice, string comboSize = null, Guid? priceCategoryId = null)
        {
            // Materialised once, so the membership check below does not rerun the grouping for
            // each item.
            var specialItems = GetSpeciallyTreatedItem(comboItems.Select(i => i.OrderItem)).ToArray();

            // Example: PriceModificationQuantity 30 gives a ratio of 0.7, so a selected item with
            // SumAfterDiscount 200 and amount 2 prices at 200 / 2 * 0.7 = 70 when isAbsolutePrice
            // is true.
            var resultRatio = (100M - Settings.PriceModificationQuantity) / 100M;
            // Keyed by OrderItem, so the same item appearing twice in comboItems throws
            // ArgumentException.
            return comboItems
                .ToDictionary(
                    itemInCombo => itemInCombo.OrderItem,
                    itemInCombo =>
                    {
                        if (!itemInCombo.OrderItem.In(specialItems))
                        {
                            // Unselected items keep their full sum; an amount of zero throws
                            // DivideByZeroException when isAbsolutePrice is true.
                            return isAbsolutePrice
                                ? itemInCombo.OrderItem.SumAfterDiscount / amount
                                : itemInCombo.OrderItem.SumAfterDiscount;
                        }
                        return isAbsolutePrice
                            ? itemInCombo.OrderItem.SumAfterDiscount / amount * resultRatio
                            : itemInCombo.OrderItem.SumAfterDiscount * resultRatio;
                    });
        }

        #region Вычисление позиций, влияющих на скидку

        /// <summary>
        /// Найти позиции, к которым нужно применить процентную скидку
        /// </summary>
        /// <param name="items">Позиции комбо в чеке</param>
        /// <returns></returns>
        protected IEnumerable<OrderItem> GetSpeciallyTreatedItem(IEnumerable<OrderItem> items)
        {
            // Maps a root position id to every item that belongs to that position.
            var rootItems = new Dictionary<Guid, List<OrderItem>>();

            void AddItem(Guid id, OrderItem item)
            {
                rootItems.GetOrAdd(id, _ => new List<OrderItem>()).Add(item);
            }

            //Позиции компонента
            foreach (var compound in items.Where(i => i.Type == OrderItem.OrderItemType.CompoundComponent && i.ParentId.HasValue)
                .GroupBy(x => x.ParentId.Value))
            {
                // Compound components that have a parent id are filed under that parent; those
                // without one are skipped by both loops.
                foreach (var subItems in compound)
                {
                    AddItem(compound.Key, subItems);
                }
            }

            foreach (var orderItem in items)
            {
                if (orderItem.IsModifier)
                {
                    // Each modifier needs a ParentId. A modifier whose parent is not among the
                    // items is dropped.
                    var parent = items.FirstOrDefault(x => x.Id == orderItem.ParentId.Value);

                    if (parent != null)
                    {
                        // A modifier on a compound component is filed under the compound's own
                        // parent, so the whole dish forms one group.
                        if (parent.Type == OrderItem.OrderItemType.CompoundComponent
                            && parent.ParentId.HasValue)
                        {
                            AddItem(parent.ParentId.Value, orderItem);
                        }
                        else
                        {
                            AddItem(parent.Id, orderItem);
                        }
                    }
                }
                else if (orderItem.Type != OrderItem.OrderItemType.CompoundComponent)
                {
                    // Any other item starts or joins the group under its own id.
                    AddItem(orderItem.Id, orderItem);
                }
            }

            // Sorted ascending despite the variable name. Example: groups totalling 150 and 90
            // come out as 90, then 150.
            var orderedQueryByDecreasing = rootItems.Select(kv => kv.Value)
                .OrderBy(il => il.Sum(i => i.SumAfterDiscount));

            return GetItem(orderedQueryByDecreasing);
        }

        protected abstract IEnumerable<OrderItem> GetItem(IEnumerable<IEnumerable<OrderItem>> sortedAscItems);

        #endregion
    }
}
