/*
 * Contract for an action that can run in the order pipeline, producing operations from the order
 * context.
 */
namespace evreRia.LoyaltyProgramEngine.Orders
{
	using System.Collections.Generic;

	using global::LoyaltyProgramEngine;
	using global::LoyaltyProgramEngine.Context.Action;
	using global::LoyaltyProgramEngine.Operations;

	/// <summary>Действие приложения лояльности.</summary>
	public interface IOrderRelatedAction : IAction
    {
        #region Public methods and operators

        /// <summary>
        /// Builds the operations for this action using the given order context and operation
        /// factory.
        /// </summary>
        IEnumerable<BaseOperation> BuildOperations(OrderRelatedLoyaltyEngineContext context, OperationFactory factory);

        #endregion
    }
}
