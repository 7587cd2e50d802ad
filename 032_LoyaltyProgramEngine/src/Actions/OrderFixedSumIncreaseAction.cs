/*
 * Produces one order increase operation for the configured fixed sum scaled by the factory
 * multiplier, or no operations when the configured sum is zero.
 */
using System.Collections.Generic;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;

namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Фиксированная наценка на заказ
    /// </summary>
    public class OrderFixedSumIncreaseAction : BaseOrderFixedSumIncreaseAction, IAction
    {
        #region Implementation of IAction

        public bool ChangesOrderSum
        {
            get { return true; }
        }

        public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory)
        {
            if (InternalSettings.CurrentSettings.IncreaseSum == default(decimal))
            {
                return NoOperations;
            }

            // For example, an IncreaseSum of 30 with a Multiplier of 3 gives an increase of 90.
            var increaseSum = InternalSettings.CurrentSettings.IncreaseSum * factory.Multiplier;
            // The second argument is always true here, while the percent increase passes its
            // CombineWithDiscounts setting instead.
            return new[] { factory.CreateOrderIncreaseOperation(increaseSum, true) };
        }

        #endregion
    }
}
