/*
 * Splits each non-modifier order line into per-portion loyalty items, so each piece carries its
 * own share of the after-discount, for-payment, bonus-paid and wallet-paid sums, and emits the
 * line's modifiers under every piece. Convert first drops zero-amount lines. For each remaining
 * line it gets the piece size from GetPortionAmount, a parent id per piece from
 * GetParentIdForItem, and child items from ConvertModifiers. Prices go through
 * PriceRounder.RoundNext. One set of four rounders serves all main pieces in a call, and each
 * ConvertModifiers call creates its own set, so rounding follows the order in which items are
 * emitted.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Context;
using Brarovo.Framework.Common;
using Brarovo.Framework.Common.Currency;

namespace evreRia.LoyaltyProgramEngine.Orders
{
    public static class LoyaltyOrderItemConverter
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(LoyaltyOrderItemConverter));

        /// <summary>
        /// Returns a flat list in emission order, where each piece is followed by its modifiers.
        /// minDenominat is passed to every PriceRounder. An empty input gives an empty list.
        /// </summary>
        public static List<LoyaltyOrderItem> Convert(IReadOnlyCollection<OrderItem> items, decimal minDenominat)
        {
            var loyaltyOrderItems = new List<LoyaltyOrderItem>();
            
            // From here on Amount is nonzero, and the per-piece divisions by orderItem.Amount and
            // modifier.Amount rely on that.
            var itemsWithoutZeroAmountItems = RemoveItemsWithZeroAmount(items);

            // словарь, где ключ это id оригинального, а значение - словарь, где ключик - это номер итерации, а значение это guid для порции, нужно чтобы
            // модификаторы привязать к порции
            var mapParentIdsByOrigId = new Dictionary<Guid, Dictionary<int, Guid>>();

            // These rounders are created once per call, one per sum, and reused for every piece of
            // every line, so each sees its sum's pieces in the order they are produced.
            var roundDiscAmount = new PriceRounder(minDenominat, decimal.Zero);
            var roundForPayment = new PriceRounder(minDenominat, decimal.Zero);
            var roundPaidByBonuses = new PriceRounder(minDenominat, decimal.Zero);
            var roundPaidByMoneyWallet = new PriceRounder(minDenominat, decimal.Zero);

            // делим каждую продажу на количество 1, условно
            // поэтому цена после скидки и цена для оплаты на одну 1 единицу считается как priceAfterDisc / Amount
            // amount обычно дробный, поэтому нужно округлять, используем PriceRounder для этого
            // общая цена разделенная на порционную минус округленное = задолженное, это хвосты после округления, их записываем на последнюю единицу
            foreach (var orderItem in itemsWithoutZeroAmountItems.Where(i => !i.IsModifier))
            {
                // This is 1 for an ordinary line and 1/n for a compound component with n
                // non-modifier siblings.
                var portionAmount = GetPortionAmount(orderItem, itemsWithoutZeroAmountItems);
                // For example, 3 components give portionAmount 1/3 and portionsPerUnit 3, and
                // decimal.Round absorbs the tiny error left by 1/(1/3).
                var portionsPerUnit = decimal.Round(decimal.One / portionAmount);
                var individualModifierItems = GetModifiersForOrderItem(orderItem, itemsWithoutZeroAmountItems);
                // The cast truncates, so this counts whole pieces only. For example, Amount 2.5 on
                // an ordinary line gives 2 pieces, and the remaining 0.5 becomes the trailing
                // piece below.
                var individualCount = (int) (orderItem.Amount * portionsPerUnit);

                // The per-piece price is the line's unit price times the piece size. For example,
                // SumAfterDiscount 100 with Amount 2.5 and portionAmount 1 gives 40 per piece.
                var discountedPriceForPieceUnrounded = orderItem.SumAfterDiscount / orderItem.Amount * portionAmount;
                var paymentPriceForPieceUnrounded = orderItem.SumForPayment / orderItem.Amount * portionAmount;
                var bonusPriceForPieceUnrounded = orderItem.SumPaidByBonuses / orderItem.Amount * portionAmount;
                var cashlessPriceForPieceUnrounded = orderItem.SumPaidByMoneyWallet / orderItem.Amount * portionAmount;

                for (var itemNumber = 0; itemNumber < individualCount; itemNumber++)
                {
                    // The piece index keys the shared id, so piece n of every component under one
                    // compound parent gets the same Guid.
                    var retainParentId = GetParentIdForItem(orderItem, mapParentIdsByOrigId, itemNumber);

                    var item = new LoyaltyOrderItem(
                        orderItem,
                        retainParentId,
                        orderItem.PrintTime,
                        portionAmount,
                        roundDiscAmount.RoundNext(discountedPriceForPieceUnrounded),
                        roundForPayment.RoundNext(paymentPriceForPieceUnrounded),
                        roundPaidByBonuses.RoundNext(bonusPriceForPieceUnrounded),
                        roundPaidByMoneyWallet.RoundNext(cashlessPriceForPieceUnrounded));
                    loyaltyOrderItems.Add(item);

                    // CalcModifierAmount gives each full piece its proportional share of every
                    // modifier.
                    loyaltyOrderItems.AddRange(ConvertModifiers(item, individualModifierItems, portionAmount, CalcModifierAmount, minDenominat));
                }

                // A fractional part in the piece count means a trailing partial piece is needed.
                // For example, 2.5 * 1 % 1 = 0.5.
                if (orderItem.Amount * portionsPerUnit % decimal.One > decimal.Zero)
                {
                    // Key -1 groups the trailing pieces of sibling components under one id, kept
                    // apart from the indexed piece ids.
                    var retainParentId = GetParentIdForItem(orderItem, mapParentIdsByOrigId, -1);
                    // For example, 2.5 % 1 = 0.5 is priced at 100 / 2.5 * 0.5 = 20, so the pieces
                    // 40 + 40 + 20 add back to 100 before rounding.
                    var lastPartitionAmount = orderItem.Amount % portionAmount;

                    var lastItem = new LoyaltyOrderItem(
                        orderItem,
                        retainParentId,
                        orderItem.PrintTime,
                        lastPartitionAmount,
                        roundDiscAmount.RoundNext(orderItem.SumAfterDiscount / orderItem.Amount * lastPartitionAmount),
                        roundForPayment.RoundNext(orderItem.SumForPayment / orderItem.Amount * lastPartitionAmount),
                        roundPaidByBonuses.RoundNext(orderItem.SumPaidByBonuses / orderItem.Amount * lastPartitionAmount),
                        roundPaidByMoneyWallet.RoundNext(orderItem.SumPaidByMoneyWallet / orderItem.Amount * lastPartitionAmount));
                    loyaltyOrderItems.Add(lastItem);

                    // CalcModifierLast gives this trailing piece whatever is left of each modifier
                    // after the full pieces took their shares.
                    loyaltyOrderItems.AddRange(ConvertModifiers(lastItem, individualModifierItems, portionAmount, CalcModifierLast, minDenominat));
                }
            }

            return loyaltyOrderItems;
        }

        /// <summary>
        /// Drops lines with Amount 0 and any line whose ParentId names one of them, and logs the
        /// dropped ids. When nothing matches, it returns the input collection itself.
        /// </summary>
        private static IReadOnlyCollection<OrderItem> RemoveItemsWithZeroAmount(IReadOnlyCollection<OrderItem> items)
        {
            if (!items.Any())
            {
                return items;
            }
            var zeroAmountItems = items.Where(i => i.Amount == 0).Select(i => i.Id).ToHashSet();
            if (zeroAmountItems.Count == 0)
            {
                return items;
            }
            Log.Warn($"Items with ids={zeroAmountItems.AsString()} have Amount = 0 and will be ignored with their dependencies.");
            return items.Where(i => i.Amount != 0 && (!i.ParentId.HasValue || !zeroAmountItems.Contains(i.ParentId.Value))).ToList();
        }


        /// <summary>
        /// Matches ParentId against this line's own Id, so it returns only modifiers attached
        /// directly to this line.
        /// </summary>
        private static IList<OrderItem> GetModifiersForOrderItem(OrderItem orderItem, IEnumerable<OrderItem> items)
        {
            return items.Where(i => i.IsModifier && i.ParentId == orderItem.Id).ToList();
        }

        /// <summary>
        /// Compound components share ids through parentIdsMap, where the outer key is the compound
        /// parent's id and the inner key is the piece index. Any other type gets a fresh Guid per
        /// piece. A component without a ParentId throws.
        /// </summary>
        private static Guid GetParentIdForItem(OrderItem oi, Dictionary<Guid, Dictionary<int, Guid>> parentIdsMap, int iter)
        {
            if (oi.Type == OrderItem.OrderItemType.CompoundComponent)
            {
                if (!oi.ParentId.HasValue)
                {
                    throw new Exception("Parent Id cannot be null for CompoundComponent");
                }
                return parentIdsMap.GetOrAdd(oi.ParentId.Value, _ => new Dictionary<int, Guid>()).GetOrAdd(iter, _ => Guid.NewGuid());
            }
            return Guid.NewGuid();
        }

        /// <summary>
        /// Emits each modifier as whole-unit items plus an optional fractional item, all pointing
        /// at parent.Id and taking the parent's PrintTime. Its own four rounders mean each parent
        /// piece's modifiers are rounded apart from the main pieces.
        /// </summary>
        private static IEnumerable<LoyaltyOrderItem> ConvertModifiers(LoyaltyOrderItem parent, IEnumerable<OrderItem> modifiers, decimal portionAmount, 
                                                                      Func<OrderItem, OrderItem, decimal, decimal> calcModifierAmount, decimal minDenominat)
        {
            var modifiersResult = new List<LoyaltyOrderItem>();

            var roundDiscAmount = new PriceRounder(minDenominat, decimal.Zero);
            var roundForPayment = new PriceRounder(minDenominat, decimal.Zero);
            var roundPaidByBonuses = new PriceRounder(minDenominat, decimal.Zero);
            var roundPaidByMoneyWallet = new PriceRounder(minDenominat, decimal.Zero);

            foreach (OrderItem modifier in modifiers)
            {
                // The passed delegate decides how much of the modifier belongs to this parent
                // piece.
                var livePortionAmount = calcModifierAmount(modifier, parent.SourceItem, portionAmount);

                // Prices here are per modifier unit rather than per portion, because each emitted
                // item has amount 1 or the fractional remainder.
                var discountedPriceForPieceUnrounded = modifier.SumAfterDiscount / modifier.Amount;
                var paymentPriceForPieceUnrounded = modifier.SumForPayment / modifier.Amount;
                var amountPaidByBonusesForPiece = modifier.SumPaidByBonuses / modifier.Amount;
                var amountPaidByMoneyWalletForPiece = modifier.SumPaidByMoneyWallet / modifier.Amount;

                // For example, livePortionAmount 2.5 gives two items of amount 1 and one item of
                // 0.5 priced at half the unit price.
                var individualCount = (int)livePortionAmount;
                for (int itemIter = 0; itemIter < individualCount; ++itemIter)
                {
                    modifiersResult.Add(new LoyaltyOrderItem(
                        modifier,
                        parent.Id,
                        parent.PrintTime,
                        decimal.One,
                        roundDiscAmount.RoundNext(discountedPriceForPieceUnrounded),
                        roundForPayment.RoundNext(paymentPriceForPieceUnrounded),
                        roundPaidByBonuses.RoundNext(amountPaidByBonusesForPiece),
                        roundPaidByMoneyWallet.RoundNext(amountPaidByMoneyWalletForPiece)
                    ));
                }

                if (livePortionAmount % decimal.One > decimal.Zero)
                {
                    var lastModifierAmount = livePortionAmount % decimal.One;

                    modifiersResult.Add(new LoyaltyOrderItem(
                        modifier,
                        parent.Id,
                        parent.PrintTime,
                        lastModifierAmount,
                        roundDiscAmount.RoundNext(discountedPriceForPieceUnrounded * lastModifierAmount),
                        roundForPayment.RoundNext(paymentPriceForPieceUnrounded * lastModifierAmount),
                        roundPaidByBonuses.RoundNext(amountPaidByBonusesForPiece * lastModifierAmount),
                        roundPaidByMoneyWallet.RoundNext(amountPaidByMoneyWalletForPiece * lastModifierAmount)
                    ));
                }
            }
            return modifiersResult;
        }

        //modifier может быть товаром с весовым количеством, например 0.005 (кол-во 1, единица измерения грамм)
        private static decimal CalcModifierAmount(OrderItem modifier, OrderItem parent, decimal portionAmount)
        {
            // For example, modifier Amount 0.005 on a parent with Amount 2 and portion 1 gives
            // 0.0025 per piece, which produces no whole item and one fractional item.
            return modifier.Amount / parent.Amount * portionAmount;
        }

        private static decimal CalcModifierLast(OrderItem modifier, OrderItem parent, decimal portionAmount)
        {
            var modifierAmount = modifier.Amount / parent.Amount * portionAmount;
            // For example, with parent Amount 2.5, modifier Amount 5 and portion 1, each full
            // piece takes 2, and 5 % 2 = 1 is left for the half piece.
            return modifier.Amount % modifierAmount;
        }

        private static decimal GetPortionAmount(OrderItem orderItem, IEnumerable<OrderItem> items)
        {
            if (orderItem.Type == OrderItem.OrderItemType.CompoundComponent)
            {
                // Counts the non-modifier lines with the same parent; modifiers do not change the
                // share.
                var count = items.Count(i => i.ParentId == orderItem.ParentId && !i.IsModifier);
                // The count includes this item itself, so it is at least 1. For example, 4
                // components give a portion of 0.25 each.
                return 1.0m / count;
            }
            else
            {
                return decimal.One;
            }
        }
    }
}
