/*
 * Produces one order discount operation for the configured fixed sum scaled by the factory
 * multiplier, or no operations when the configured sum is zero.
 */
using System.Collections.Generic;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;

namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Фиксированная скидка на заказ
    /// </summary>
    public class OrderFixedSumDiscountAction : BaseOrderFixedSumDiscountAction, IAction
    {
        #region Implementation of IAction

        public bool ChangesOrderSum
        {
            get { return true; }
        }

        public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory)
        {
            if (InternalSettings.CurrentSettings.DiscountSum == default(decimal))
            {
                return NoOperations;
            }

            // For example, a DiscountSum of 50 with a Multiplier of 2 gives a discount operation
            // of 100.
            var discountSum = InternalSettings.CurrentSettings.DiscountSum*factory.Multiplier;
            return new[] {factory.CreateOrderDiscountOperation(discountSum)};
        }

        #endregion
    }
}
