using System;
using System.Linq;
using evreRia.LoyaltyProgramEngine.GuestRegistration;
using evreRia.LoyaltyProgramEngine.Orders;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using LoyaltyProgramEngine.Operations;
using NHibernate;
using midaRex.Pos.Common;

namespace midaRex.Pos.Common.Helpers
{
    /// <summary>
    /// Provides helpers for <see cref="LoyaltyProgramEngine"/> that are specific to POS
    /// </summary>
    public static class LoyaltyEngineHelper
    {
        /// <summary>
        /// Gets an action that sets the final sum for an order item after all discounts are applied
        /// </summary>
        /// <returns>Action</returns>
        public static Action<IGrouping<Guid?, AbstractBaseDiscountOperation>> GetEditOrderItemSumWithDiscountOperationAction(PosOrder order)
        {
            // The grouping key is the order item id, and every discount operation in the group
            // applies to that item.
            return operationInfo =>
            {
                // Single throws if no item or more than one item has the key id, and a null key
                // never matches.
                var item = order.Items.Single(i => i.Id == operationInfo.Key);
                // For example, an item sum of 500 with discounts of 100 and 400 gives 0.
                item.SumAfterAllDiscounts = item.Sum - operationInfo.Sum(i => i.DiscountSum);
                // Only the first zeroing is recorded: actions already stored are kept on later
                // calls.
                if (item.SumAfterAllDiscounts == 0 && (item.ActionsThatZeroedSumAfterAllDiscounts?.Length ?? 0) == 0)
                {
                    // Only discounts with a positive amount are listed as actions that zeroed the
                    // sum.
                    item.ActionsThatZeroedSumAfterAllDiscounts =
                        operationInfo.Where(discount => discount.DiscountSum > decimal.Zero)
                            .Select(discount => discount.ActionId)
                            .ToArray();
                }
            };
        }
    }
}
