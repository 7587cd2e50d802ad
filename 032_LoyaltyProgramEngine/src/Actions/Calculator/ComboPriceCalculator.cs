/*
 * Checks that an order's items fill a combo's configured groups and turns them into per-item combo
 * prices. CheckAndGetPrices takes the combo count from the first group. It has ProcessComboGroups
 * match each group's items to a configured product, trying each size of the scale in turn when no
 * size was chosen, and returns an empty result if any group is badly filled. The matched items
 * then go to the subclass's GetPrices, and its raw prices are rounded through a PriceRounder built
 * from the denomination fields. Subclasses receive the collected pairs as OrderItemInCombo and
 * read their rules through the shared Settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Context;
using Brarovo.Framework.Common;
using Brarovo.Framework.Common.Currency;

namespace LoyaltyProgramEngine.Actions.Calculator
{
    internal abstract class ComboPriceCalculator : IComboPriceCalculator
    {
        /// <summary>
        /// Combo rules read both by the group matching here and by the subclasses' price formulas.
        /// </summary>
        protected readonly IComboActionSettings Settings;

        /// <summary>
        /// Used only, together with decimalPartLength, to build the PriceRounder for the final
        /// prices.
        /// </summary>
        private readonly decimal minDenomination;
        private readonly int decimalPartLength;

        /// <summary>
        /// Computes the unrounded price of each collected item. The subclasses shown divide by
        /// amount when isAbsolutePrice is true, so their values are per one combo rather than for
        /// the whole quantity.
        /// </summary>
        protected abstract Dictionary<OrderItem, decimal> GetPrices(ICollection<OrderItemInCombo> comboItems,
            decimal amount,
            bool isAbsolutePrice,
            string comboSize = null,
            Guid? priceCategoryId = null);

        protected ComboPriceCalculator(IComboActionSettings settings, decimal minDenomination, int decimalPartLength)
        {
            Settings = settings;
            this.minDenomination = minDenomination;
            this.decimalPartLength = decimalPartLength;
        }

        /// <summary>
        /// Returns an empty dictionary in two cases: when a group is badly filled, in which case
        /// those group ids are listed in incorrectGroups, or when nothing was collected, in which
        /// case incorrectGroups is empty.
        /// </summary>
        public Dictionary<OrderItem, decimal> CheckAndGetPrices(
            Dictionary<Guid, OrderItem[]> comboGroups,
            out ICollection<Guid> incorrectGroups,
            bool isAbsolutePrice,
            string selectedComboSize = null,
            Guid? priceCategoryId = null)
        {
            var itemsInCombo = new List<OrderItemInCombo>();
            var incorrectlyFilledGroups = new List<Guid>();

            // The combo count is the non-modifier quantity of whichever group the dictionary
            // yields first, and First throws on an empty dictionary. Every other group must match
            // this sum in ProcessComboGroups; for example, two combos need items totalling an
            // Amount of 2 in each group.
            var amount = comboGroups.First().Value
                .Where(i => !i.IsModifier)
                .Sum(i => i.Amount);

            // Stays selectedComboSize, possibly null, unless a trial below picks a size, and it is
            // passed to GetPrices even when there is no size scale.
            var comboSize = selectedComboSize;
            if (Settings.SizeScale?.Sizes != null)
            {
                if (selectedComboSize != null)
                {
                    // выбран только конкретный размер, его и обрабатываем
                    ProcessComboGroups(comboGroups, incorrectlyFilledGroups, amount, itemsInCombo, selectedComboSize);
                }
                else
                {
                    // Sizes are tried in scale order, and the first one that leaves no incorrect
                    // group wins. The lists are recreated for each trial, so a failed size leaves
                    // nothing behind. If every size fails, the last trial's incorrect groups are
                    // reported and comboSize stays null. An empty scale runs no trial and ends
                    // with an empty result.
                    foreach (var tryComboSize in Settings.SizeScale.Sizes)
                    {
                        itemsInCombo = new List<OrderItemInCombo>();
                        incorrectlyFilledGroups = new List<Guid>();

                        ProcessComboGroups(comboGroups, incorrectlyFilledGroups, amount, itemsInCombo, tryComboSize);
                        if (incorrectlyFilledGroups.Count > 0)
                        {
                            continue;
                        }

                        comboSize = tryComboSize;
                        break;
                    }
                }
            }
            else
            {
                ProcessComboGroups(comboGroups, incorrectlyFilledGroups, amount, itemsInCombo);
            }

            incorrectGroups = incorrectlyFilledGroups;

            if (incorrectGroups.Count > 0)
            {
                return new Dictionary<OrderItem, decimal>();
            }

            // Reached, for example, when every group was skipped for the size or was optional and
            // absent.
            if (itemsInCombo.Count == 0)
            {
                return new Dictionary<OrderItem, decimal>();
            }

            // Entries are ordered zeros first, then by falling price, and ToDictionary calls
            // RoundNext once per entry in that order, so any state the rounder carries between
            // calls meets the zero prices first. For raw prices 30, 0 and 70, the calls run 0, 70,
            // 30.
            var rounder = new PriceRounder(minDenomination, decimalPartLength, 0);

            // коррекция вследствии округления — т.к. если цена < стороны округления, она станет 0, а это не то, что бы нам нужно
            return
                GetPrices(itemsInCombo, amount, isAbsolutePrice, comboSize, priceCategoryId)
                    .OrderBy(kv => kv.Value != 0 ? 1 : 0)              // сначала все нулевые
                    .ThenByDescending(kv => kv.Value)                  // потом все по убыванию суммы
                    .ToDictionary(kv => kv.Key, kv => rounder.RoundNext(kv.Value));
        }

        /// <summary>
        /// Fills the two lists passed in. A null comboSize disables the size filter on groups, and
        /// a single group can be reported more than once.
        /// </summary>
        private void ProcessComboGroups(
            Dictionary<Guid, OrderItem[]> comboGroups,
            List<Guid> incorrectlyFilledGroups,
            decimal amount,
            List<OrderItemInCombo> itemsInCombo,
            string comboSize = null)
        {
            foreach (var group in Settings.Groups)
            {
                // A group limited to other sizes is skipped without being reported, even when it
                // is mandatory.
                if (group.AvailableInSizes?.Length > 0 &&
                    comboSize != null &&
                    !group.AvailableInSizes.Contains(comboSize))
                {
                    //Если под данный размер у нас действительно есть ограничения для продуктов, то надо проверить - имеет ли право группа продуктов на участие в комбо
                    //Если данная группа не указана в списке разрешенных - то все, она не будет участвовать в расчетах
                    continue;
                }

                // A missing or empty group counts as incorrect only when it is mandatory.
                if (!comboGroups.TryGetValue(group.Id, out var items) || items.Length == 0)
                {
                    if (!group.IsOptionalGroup)
                    {
                        incorrectlyFilledGroups.Add(group.Id);
                    }

                    continue;
                }

                var productItems = items.Where(i => !i.IsModifier).ToArray();
                var itemsSum = productItems.Sum(i => i.Amount);
                // Modifiers do not count towards this sum.
                if (amount != itemsSum)
                {
                    incorrectlyFilledGroups.Add(group.Id);
                    continue;
                }

                foreach (var item in productItems)
                {
                    // Because && binds tighter than ||, this collects the item's own modifiers
                    // plus every common modifier in the group, whatever its parent.
                    var modifiers = items
                        .Where(moi =>
                            moi.Type == OrderItem.OrderItemType.Modifier && moi.ParentId == item.Id ||
                            moi.Type ==
                            OrderItem.OrderItemType.CommonModifier /*общие модификаторы тоже могут участвовать. И даже дефолтные*/);

                    var suitableProducts = group
                        .Products
                        .Where(s => s.IsSatisfies(item, modifiers, comboSize))
                        .ToArray();

                    // continue moves on to the next item of the same group. Each unmatched item
                    // therefore adds the group id again, while matched items of that group are
                    // still collected.
                    if (suitableProducts.Length == 0)
                    {
                        incorrectlyFilledGroups.Add(group.Id);
                        continue;
                    }

                    // OrderByDescending is stable, so among equal weights the product listed first
                    // in the group wins.
                    var mostSuitableProduct = suitableProducts
                        .OrderByDescending(BaseComboAction<ComboActionSettings>.GetProductSettingWeight)
                        .First();
                    
                    itemsInCombo.Add(new OrderItemInCombo(item, mostSuitableProduct));

                    // All modifiers of the group, not only this item's, are added once, each
                    // paired with the product matched by the first item that reaches here. The
                    // Contains check skips modifiers that were already collected.
                    if (Settings.IncludeModifiers && Settings.PriceModificationType.NotIn(
                        ComboPriceModificationType.FixedPositionPrice,
                        ComboPriceModificationType.FixedPrice,
                        ComboPriceModificationType.FixedCustomPositionPrice))
                    {
                        //Модификаторы не должны учитываться если цена комбо зафиксирована, т.к.
                        //функционал "Обычных модификаторов" не подразумевает скидок
                        foreach (var modifier in items.Where(x => x.IsModifier))
                        {
                            if (!itemsInCombo.Select(i => i.OrderItem).Contains(modifier))
                            {
                                itemsInCombo.Add(new OrderItemInCombo(modifier, mostSuitableProduct));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pairs a collected order item with the combo product setting it matched; subclasses read
        /// that setting's SizeMap, PriceModificationAmount and Mask.
        /// </summary>
        protected class OrderItemInCombo
        {
            public OrderItemInCombo(OrderItem orderItem, IComboProduct origin)
            {
                OrderItem = orderItem;
                Origin = origin;
            }

            public OrderItem OrderItem { get; }
            public IComboProduct Origin { get; }
        }
    }
}
