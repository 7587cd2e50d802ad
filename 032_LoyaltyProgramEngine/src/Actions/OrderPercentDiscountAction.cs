/*
 * Computes a percent discount on the part of the order that qualifies for it and returns one order
 * discount operation. GetOperations takes the discountable sum, either for all items or, when the
 * factory has a happy-hour item condition, only for items that satisfy it. It then subtracts the
 * sum of excluded items and applies the percent. AppliedToDiscountedItems decides which items
 * count as excluded: when it is set, only items flagged as excluded from operations; otherwise
 * claimed items and items whose surcharge exceeds the minimum denomination are excluded as well.
 */
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Процентная скидка на заказ
    /// </summary>
    public class OrderPercentDiscountAction : BaseOrderPercentDiscountAction, IAction
    {
        #region Implementation of IAction

        public bool ChangesOrderSum
        {
            get { return true; }
        }

		public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory)
        {
            // A zero percent returns early, before any sums are computed.
            if (InternalSettings.CurrentSettings.DiscountPercent == default(decimal))
            {
                return NoOperations;
            }

            // Both terms apply the same happy-hour filter. For example, a base of 1000 with
            // excluded items worth 200 and a percent of 10 gives an affected sum of 800 and a
            // discount of 80.
            var affectedOrderSum = InternalSettings.CurrentSettings.AppliedToDiscountedItems 
                ? GetSumForDiscounts(context, factory) - ExcludeFromPercentDiscount(context, factory, onlyExcluded: true)
                : GetSumForDiscounts(context, factory) - ExcludeFromPercentDiscount(context, factory);
            // An affected sum of exactly zero is logged at debug level and produces no operations.
            if (affectedOrderSum == default(decimal))
            {
                context.Log.DebugFormat("OrderPercentDiscountAction: affectedOrderSum==0. Action {0}: no discount.", Id);
                return NoOperations;
            }

            // The excluded items are recomputed for the log only when debug logging is enabled.
            if (context.Log.IsDebugEnabled)
            {
                context.Log.DebugFormat("OrderPercentDiscountAction: AppliedToDiscountedItems={0}, SumForDiscounts={1}, Items.ExcludeFromPercentDiscount={2}",
                    InternalSettings.CurrentSettings.AppliedToDiscountedItems,
                    context.SumForDiscounts,
                    InternalSettings.CurrentSettings.AppliedToDiscountedItems ? ExcludeFromPercentDiscountItems(context, factory, true).AsString() : ExcludeFromPercentDiscountItems(context, factory).AsString());
            }

            // The result is not rounded here; for example, 333 at 15 percent gives 49.95.
            var discountSum = affectedOrderSum*InternalSettings.CurrentSettings.DiscountPercent/100;
            return new []{factory.CreateOrderDiscountOperation(discountSum)};
        }

        /// <summary>
        /// Returns the items whose sums are subtracted from the base. Without onlyExcluded, an item
        /// counts when the per-item rule below holds; with onlyExcluded, only its
        /// ExcludedFromOperations flag counts.
        /// </summary>
        private static IEnumerable<LoyaltyOrderItem> ExcludeFromPercentDiscountItems(IOrderActionContext context, OperationFactory factory, bool onlyExcluded = false)
        {
            if (!onlyExcluded)
            {
                return context.OrderItems.Where(oi => 
                    (!factory.HasHappyHourOrderItemCondition || factory.HappyHourSatisfiedOrderItems.Contains(oi.SourceItemId)) && 
                     ExcludeFromPercentDiscount(
                        oi, 
                        context.Organization.MinimumDenomination,
                        context.Organization.DecimalPartLength)
                );
            }

            // This branch also applies the happy-hour filter.
            return context.OrderItems.Where(oi => 
                (!factory.HasHappyHourOrderItemCondition || factory.HappyHourSatisfiedOrderItems.Contains(oi.SourceItemId)) && 
                 oi.ExcludedFromOperations);
        }

        /// <summary>
        /// Sums SumForDiscounts over the excluded items, giving zero when there are none.
        /// </summary>
        private static decimal ExcludeFromPercentDiscount(IOrderActionContext context, OperationFactory factory, bool onlyExcluded = false)
        {
            return ExcludeFromPercentDiscountItems(context, factory, onlyExcluded).Sum(oi => oi.SumForDiscounts);
        }

        // Проверяем, не учитываются ли в тех или иных случаях полностью или частично позиции заказа:
        // - списанные
        // - заранее исключённые из операций
        // - для которых задана наценка более чем на одну копейку
        private static bool ExcludeFromPercentDiscount(LoyaltyOrderItem oi, decimal minDenomination, int decimalPartLength)
        {
            // The surcharge test takes the source item's sum after discount per unit, subtracts
            // this item's discountable sum per unit, applies RoundDown to decimalPartLength, and
            // compares the result strictly with the minimum denomination. For example, 2 units
            // with SumAfterDiscount 210 and SumForDiscounts 200 give 105 minus 100, which is 5;
            // that exceeds 0.01, so the item is excluded. Both Amount values must be non-zero,
            // because decimal division by zero throws.
            return oi.ExcludedFromOperations || oi.Claimed // Списанные целиком
                || (oi.SourceItem.SumAfterDiscount / oi.SourceItem.Amount - oi.SumForDiscounts / oi.Amount).RoundDown(decimalPartLength) > minDenomination; //  Наценка более чем на минимальную денежную единицу
        }

        /// <summary>
        /// Without a happy-hour condition the context's precomputed SumForDiscounts is used;
        /// otherwise only the happy-hour items are summed.
        /// </summary>
        private decimal GetSumForDiscounts(IOrderActionContext context, OperationFactory factory)
        {
            if (!factory.HasHappyHourOrderItemCondition)
            {
                return context.SumForDiscounts;
            }

            return GetSumForDiscountsByHappyHourOrderItems(context, factory.HappyHourSatisfiedOrderItems);
        }

        /// <summary>
        /// Items are matched by SourceItemId. When the happy-hour condition exists and the set is
        /// empty, both the base and the exclusions are zero, so GetOperations returns no
        /// operations.
        /// </summary>
        private static decimal GetSumForDiscountsByHappyHourOrderItems(IOrderActionContext context, ISet<System.Guid> happyHourSatisfiedOrderItems)
        {
            return 
                context.OrderItems
                    .Where(item => happyHourSatisfiedOrderItems.Contains(item.SourceItemId))
                    .Sum(item => item.SumForDiscounts);
        }

        #endregion
    }
}
