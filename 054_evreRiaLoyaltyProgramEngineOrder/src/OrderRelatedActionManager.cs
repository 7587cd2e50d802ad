/*
 * Specializes the generic action manager for order-related actions and conditions, with the action
 * itself building its operations from the order context.
 */
using System.Collections.Generic;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.EngineBase;
using LoyaltyProgramEngine.EngineBase.Binding;
using LoyaltyProgramEngine.Operations;

namespace evreRia.LoyaltyProgramEngine.Orders
{
    public class OrderRelatedActionManager : ActionManager<IOrderRelatedAction, IOrderRelatedCondition,
        OrderRelatedLoyaltyEngineContext>
    {
        /// <summary>
        /// Passes the checked bindings straight to the base constructor and adds no logic of its
        /// own.
        /// </summary>
        public OrderRelatedActionManager(
            IEnumerable<CheckedActionConditionsBinding<IOrderRelatedAction, IOrderRelatedCondition>> appliedBindings)
            : base(appliedBindings)
        {
        }

        protected override IEnumerable<BaseOperation> BuildOperations(IOrderRelatedAction action,
            OrderRelatedLoyaltyEngineContext context, OperationFactory operationFactory)
        {
            // The context and factory are passed through unchanged, so which operations come back
            // is decided entirely by the action's own implementation.
            return action.BuildOperations(context, operationFactory);
        }
    }
}
