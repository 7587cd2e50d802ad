/*
 * Action that builds a single discount-by-code operation from the configured code.
 */
using System.Collections.Generic;
using System;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;

namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Скидка по номеру чека
    /// </summary>
    [Obsolete("Legacy. Not used now.", false)]
    public class DiscountByCodeAction : BaseDiscountByCodeAction, IAction
    {
        #region Implementation of IAction

        public bool ChangesOrderSum
        {
            get { return false; }
        }

        public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory)
        {
            // The stored code is passed as it is, and the result always holds exactly one
            // operation; ChangesOrderSum reports false.
            return new BaseOperation[] {factory.CreateDiscountByCodeOperation(InternalSettings.CurrentSettings.DiscountCode)};
        }
        #endregion
    }
}
