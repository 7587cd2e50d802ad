/*
 * Produces one order increase operation equal to a percent of the context's discountable sum and
 * passes the CombineWithDiscounts setting along with it.
 */
using System.Collections.Generic;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;

namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Процентная наценка на заказ
    /// </summary>
    public class OrderPercentIncreaseAction : BaseOrderPercentIncreaseAction, IAction
    {
        #region Implementation of IAction

        public bool ChangesOrderSum
        {
            get { return true; }
        }

		public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory)
        {
            // There is no zero check, no exclusion, no happy-hour filter and no multiplier here,
            // so a zero percent still yields an operation of zero. For example, 1200 at 5 percent
            // gives an increase of 60.
            var increaseSum = context.SumForDiscounts * InternalSettings.CurrentSettings.IncreasePercent / 100;
            return new[] { factory.CreateOrderIncreaseOperation(increaseSum, InternalSettings.CurrentSettings.CombineWithDiscounts) };
        }
		
		/// <summary>
        /// Следует ли учитывать наценку совместно со скидкой
        /// </summary>
        public bool CombineWithDiscounts => InternalSettings.CurrentSettings.CombineWithDiscounts;

        #endregion
    }
}
