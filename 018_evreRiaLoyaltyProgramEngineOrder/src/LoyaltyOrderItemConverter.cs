using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;
using Brarovo.Framework.Common;
using Brarovo.Framework.Common.Currency;
using jalneLio.Common.Logging;

namespace evreRia.LoyaltyProgramEngine.Orders
{
    /// <summary>
    /// This turns order items into loyalty items of single portions, with modifiers attached. Sums
    /// are divided per portion and rounded to the smallest coin.
    /// </summary>
    public static class LoyaltyOrderItemConverter
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(LoyaltyOrderItemConverter), "LoyaltyEngine");

        /// <summary>
        /// Конвертирует позиции заказов (и дочерние элементы для составных блюд) в лояльные позиции заказов.
        /// Для каждого экземпляра составного блюда в заказе создается своя лояльная позиция.
        /// Для каждой позиции(id) всех модификаторов/дочерних элементов создается свои лояльные позиции (id, j).
        /// Для создания одной лояльной позиции с количеством больше 1 к примеру (id, 2, Amount = 3) нет причин.
        /// </summary>
        /// <param name="items"></param>
        /// <param name="minDenomination"></param>
        /// <param name="decimalPartLength"></param>
        /// <returns></returns>
        public static List<LoyaltyOrderItem> Convert(IReadOnlyCollection<OrderItem> items,
            decimal minDenomination, int decimalPartLength)
        {
            var res = new List<LoyaltyOrderItem>();

            // родителям составных компонентов выделяем уникальные ключи (простых блюд, где в каждом геосте блюдо свое)
            // значениями являются массив порядок-идешник, который для дочернего элемента выдает родителя
            var compoundToItemChildrenMapRef = new Dictionary<Guid, Dictionary<int, Guid>>();

            // Each sum kind has its own rounder, which lasts across all items in the call, so the
            // rounding of one kind does not change the others.
            var priceRounder = new PriceRounder(minDenomination, decimalPartLength, 0.00m);
            var priceRounderGive = new PriceRounder(minDenomination, decimalPartLength, 0.00m);
            var priceRounderPointGain = new PriceRounder(minDenomination, decimalPartLength, 0.00m);
            var priceRounderMoneyGain = new PriceRounder(minDenomination, decimalPartLength, 0.00m);

            // The filtered list has no modifiers and no items of zero amount; modifiers are
            // reached only through their parent.
            var (filteredItems, itemToModifierMap, pieces) = PrepareOrderItemsData(items);

            foreach (var item in filteredItems)
            {

                // This is 1 for ordinary items. A compound component gets 1 divided by the number
                // of children of its parent; for example, 4 children give 0.25.
                var portionAmount = GetPortionAmount(item, pieces);
                var portionsPerUnit = decimal.Round(decimal.One / portionAmount);
                var modifiers = GetModifiersForOrderItem(item, itemToModifierMap);

                // если позиция была продана частями (amount > 1)
                // делим позицию на партии по 1 блюду, чтобы: 
                // - корректно провести акции для партии; 
                // - проапгрейдить позицию, если надо;
                // - корректно разделить позиции между гостями.
                int count = (int)(item.Amount * portionsPerUnit);
                // This is the per-unit price multiplied by the portion size. The division is safe
                // because items with zero amount were filtered out earlier.
                decimal amountAfterDiscountPerOne = item.SumAfterDiscount / item.Amount * portionAmount;
                decimal sumPerOne = item.SumForPayment / item.Amount * portionAmount;
                decimal paidInPointsPerOne = item.SumPaidByBonuses / item.Amount * portionAmount;
                decimal paidInMoneyPerOne = item.SumPaidByMoneyWallet / item.Amount * portionAmount;

                for (int i = 0; i < count; i++)
                {
                    // For a compound component, the same iteration index maps to the same parent
                    // id, so child i of each component groups under one loyalty parent.
                    var parentId = GetParentIdForItem(item, compoundToItemChildrenMapRef, i);

                    var loyaltyItem = new LoyaltyOrderItem(item, parentId, item.PrintTime, portionAmount,
                        priceRounder.RoundNext(amountAfterDiscountPerOne),
                        priceRounderGive.RoundNext(sumPerOne),
                        priceRounderPointGain.RoundNext(paidInPointsPerOne),
                        priceRounderMoneyGain.RoundNext(paidInMoneyPerOne));

                    res.Add(loyaltyItem);
                    // The modifiers are repeated for every portion, each time with its own
                    // rounders, and attached to that portion's id.
                    res.AddRange(ConvertModifiers(loyaltyItem, modifiers, portionAmount, CalcModifierAmount,
                        minDenomination, decimalPartLength));
                }

                // не выбиваем сумму = 0, у блюда с Amount = 0, падает исключение
                if (item.Amount * portionsPerUnit % decimal.One > decimal.Zero)
                {
                    // The partial portion always uses index -1, so all leftover component pieces
                    // of one compound share a parent.
                    var parentId = GetParentIdForItem(item, compoundToItemChildrenMapRef, -1);
                    var lastPartitionAmount = item.Amount % portionAmount;
                    var loyaltyItem = new LoyaltyOrderItem(item, parentId, item.PrintTime, lastPartitionAmount,
                        priceRounder.RoundNext(item.SumAfterDiscount / item.Amount * lastPartitionAmount),
                        priceRounderGive.RoundNext(item.SumForPayment / item.Amount * lastPartitionAmount),
                        priceRounderPointGain.RoundNext(item.SumPaidByBonuses / item.Amount * lastPartitionAmount),
                        priceRounderMoneyGain.RoundNext(item.SumPaidByMoneyWallet / item.Amount * lastPartitionAmount));
                    res.Add(loyaltyItem);
                    // CalcModifierLast works out the modifier amount that belongs to this partial
                    // portion.
                    res.AddRange(ConvertModifiers(loyaltyItem, modifiers, portionAmount, CalcModifierLast,
                        minDenomination, decimalPartLength));
                }
            }

            return res;
        }

        /// <summary>
        /// Формирует данные для конвертации элементов заказа:
        ///  - выкидывает элементы с нулевым количеством
        ///  - выкидывает элементы, чей родитель имеет нулевое количество
        ///  - собирает мапу из элементов с модификаторами, куда вошли только те, кто не попал под нулевое количество
        ///  - создает счетчик дочерних элементов для работы с составными элементами
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        private static (IReadOnlyCollection<OrderItem>, IReadOnlyDictionary<Guid, IList<OrderItem>>, IReadOnlyDictionary<Guid, int>) PrepareOrderItemsData(IReadOnlyCollection<OrderItem> items)
        {
            // The keys are parent item ids. This map is filled only from modifiers that are kept.
            var itemToModifierMap = new Dictionary<Guid, IList<OrderItem>>();
            // This counts the surviving non-modifier children of each parent, and it sets the
            // compound portion size.
            var childrenOrderCounter = new Dictionary<Guid, int>();

            if (items.Count == 0)
            {
                return (items, itemToModifierMap, childrenOrderCounter);
            }

            var zeroSumItemsIds = items
                .Where(i => i.Amount == 0)
                .Select(i => i.Id)
                .ToHashSetOrEmpty();

            if (zeroSumItemsIds.Count > 0)
            {
                Log.Warn($"Items with ids={zeroSumItemsIds.AsString()} have Amount = 0 and will be ignored with their dependencies.");
            }

            var itemsCountWithoutChildren = new List<OrderItem>(items.Count);
            foreach (var item in items)
            {
                // Children of a zero-amount parent are dropped. Only a direct parent is checked,
                // so grandchildren are not filtered by this rule.
                if (item.ParentId != null && zeroSumItemsIds.Contains(item.ParentId.Value))
                {
                    continue;
                }

                if (item.Amount == 0)
                {
                    continue;
                }

                // Modifiers are not converted on their own, only as part of the parent item's
                // output.
                if (!item.IsModifier)
                {
                    itemsCountWithoutChildren.Add(item);
                }

                if (item.ParentId == null)
                {
                    continue;
                }

                var parentId = item.ParentId.Value;
                // Modifiers are not counted as children, so they do not change a compound
                // component's portion.
                if (!item.IsModifier)
                {
                    childrenOrderCounter.AddOrUpdate(parentId, 1, v => v = v + 1);
                }

                if (item.IsModifier)
                {
                    itemToModifierMap.AddOrModify(parentId, () => new List<OrderItem>{ item }, list => list.Add(item));
                }
            }

            return (itemsCountWithoutChildren, itemToModifierMap, childrenOrderCounter);
        }

        private static IList<OrderItem> GetModifiersForOrderItem(OrderItem orderItem, IReadOnlyDictionary<Guid, IList<OrderItem>> allModifiers)
        {
            return allModifiers.TryGetValue(orderItem.Id, out var res)
                ? res
                : new List<OrderItem>();
        }

        /// <summary>
        /// Возвращает id родительского лояльного элемента по номеру дочернего экземпляра (iter),
        /// а для обычных блюд и модификаторов возвращает новый id т.к они не дробятся.
        /// </summary>
        /// <param name="oi"></param>
        /// <param name="parentIdsMap"></param>
        /// <param name="iter"> номер итерации(если > 0 если составная позиция) </param>
        /// <returns></returns>
        private static Guid GetParentIdForItem(OrderItem oi, Dictionary<Guid, Dictionary<int, Guid>> parentIdsMap, int iter)
        {
            // Any item that is not a compound component gets a new id on every call, so each
            // portion stays separate.
            if (oi.Type != OrderItem.OrderItemType.CompoundComponent)
            {
                return Guid.NewGuid();
            }

            if (oi.ParentId == null)
            {
                throw new Exception("Parent Id cannot be null for CompoundComponent");
            }

            // Ids are keyed by the original parent id and then by the portion index, and are kept
            // in the map for the whole Convert call.
            var parentDefinitionMap = parentIdsMap.GetOrAdd(oi.ParentId.Value, _ => new Dictionary<int, Guid>());
            var parentId = parentDefinitionMap.GetOrAdd(iter, _ => Guid.NewGuid());
            return parentId;
        }

        private static IEnumerable<LoyaltyOrderItem> ConvertModifiers(LoyaltyOrderItem parent, IEnumerable<OrderItem> modifiers,
            decimal portionAmount, Func<OrderItem, OrderItem, decimal, decimal> calcModifierAmount, 
            decimal minDenomination, int decimalPartLength)
        {
            var res = new List<LoyaltyOrderItem>();
            // These rounders are created fresh on each call, so rounding carry-over stays within
            // one parent portion.
            var priceRounder = new PriceRounder(minDenomination, decimalPartLength, 0.00m);
            var priceRounderGive = new PriceRounder(minDenomination, decimalPartLength, 0.00m);
            var priceRounderPointGain = new PriceRounder(minDenomination, decimalPartLength, 0.00m);
            var priceRounderMoneyGain = new PriceRounder(minDenomination, decimalPartLength, 0.00m);

            foreach (var modifier in modifiers)
            {
                var amountForConvert = calcModifierAmount(modifier, parent.SourceItem, portionAmount);
                var priceAfterDiscountPerOne = modifier.SumAfterDiscount / modifier.Amount;
                var sumForPaymentPerOne = modifier.SumForPayment / modifier.Amount;
                var bonusesPaidPerOne = modifier.SumPaidByBonuses / modifier.Amount;
                var moneyWalletPaidPerOne = modifier.SumPaidByMoneyWallet / modifier.Amount;

                // Each whole modifier unit becomes its own item of amount 1, and a fractional
                // remainder follows below.
                for (int i = 0; i < (int)amountForConvert; ++i)
                {
                    res.Add(
                        new LoyaltyOrderItem(modifier, parent.Id, parent.PrintTime, decimal.One,
                            priceRounder.RoundNext(priceAfterDiscountPerOne), priceRounderGive.RoundNext(sumForPaymentPerOne),
                            priceRounderPointGain.RoundNext(bonusesPaidPerOne), priceRounderMoneyGain.RoundNext(moneyWalletPaidPerOne)));
                }

                if (amountForConvert % decimal.One > decimal.Zero)
                {
                    var lastPartitionAmount = amountForConvert % decimal.One;
                    res.Add(
                        new LoyaltyOrderItem(modifier, parent.Id, parent.PrintTime, lastPartitionAmount,
                            priceRounder.RoundNext(priceAfterDiscountPerOne * lastPartitionAmount),
                            priceRounderGive.RoundNext(sumForPaymentPerOne * lastPartitionAmount),
                            priceRounderPointGain.RoundNext(bonusesPaidPerOne * lastPartitionAmount),
                            priceRounderMoneyGain.RoundNext(moneyWalletPaidPerOne * lastPartitionAmount)));
                }
            }

            return res;
        }

        /// <summary>
        /// Вычисляется кол-во конвертируемых модификаторов.
        /// Вычисления происходят из пропорции (кол-во модификаторов на единицу родителя, умноженное на размер порции)
        /// </summary>
        /// <param name="modifier"></param>
        /// <param name="parent"></param>
        /// <param name="portionAmount"></param>
        /// <returns></returns>
        private static decimal CalcModifierAmount(OrderItem modifier, OrderItem parent, decimal portionAmount)
        {
            // For example, 3 modifiers on a parent of amount 2 with a portion of 1 give 1.5 per
            // portion.
            return modifier.Amount / parent.Amount * portionAmount;
        }

        /// <summary>
        /// То же что и CalcModifierAmount, но возвращает остаток для последней неполной порции
        /// </summary>
        /// <param name="modifier"></param>
        /// <param name="parent"></param>
        /// <param name="portionAmount"></param>
        /// <returns></returns>
        private static decimal CalcModifierLast(OrderItem modifier, OrderItem parent, decimal portionAmount)
        {
            // This is the per-portion share. The result is the modifier amount modulo that share,
            // and it throws if the share is zero.
            var res = modifier.Amount / parent.Amount * portionAmount;
            return modifier.Amount % res;
        }

        /// <summary>
        /// Возвращает размер одной порции позиции: для составного компонента - 1, деленная на кол-во
        /// дочерних элементов его родителя, для остальных позиций - 1.
        /// </summary>
        /// <param name="orderItem"></param>
        /// <param name="pieces"></param>
        /// <returns></returns>
        private static decimal GetPortionAmount(OrderItem orderItem, IReadOnlyDictionary<Guid, int> pieces)
        {
            if (orderItem.Type != OrderItem.OrderItemType.CompoundComponent)
            {
                return decimal.One;
            }

            if (orderItem.ParentId == null)
            {
                throw new ArgumentNullException(nameof(orderItem.ParentId), $"ParentId is null in compound component item {orderItem.Id}.");
            }

            // A component whose parent has no counted children would divide by zero, so it throws
            // here instead.
            if (!pieces.TryGetValue(orderItem.ParentId.Value, out int dishCount) || dishCount == 0)
            {
                throw new ArgumentException($"No binded non-zero items for order item {orderItem.Id} with type {orderItem.Type}.");
            }

            var portionAmount = 1.0m / dishCount;

            return portionAmount;
        }
    }
}
