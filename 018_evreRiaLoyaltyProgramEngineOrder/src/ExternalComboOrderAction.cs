/*
 * Makes the base ExternalComboAction an order-related action whose operations come from two
 * inherited GetOperations calls over the same context, merged into one sequence.
 */
namespace evreRia.LoyaltyProgramEngine.Orders
{
    using System.Linq;
    using global::LoyaltyProgramEngine;
    using global::LoyaltyProgramEngine.Context;
    using global::LoyaltyProgramEngine.Operations;
    using System.Collections.Generic;

    public class ExternalComboOrderAction : global::LoyaltyProgramEngine.Actions.ExternalComboAction, IOrderRelatedAction
    {
        public IEnumerable<BaseOperation> BuildOperations(OrderRelatedLoyaltyEngineContext context, OperationFactory factory)
        {
            // Each cast selects a different base GetOperations overload; item-level operations are
            // built before order-level ones from the one context object.
            var itemOperations = base.GetOperations((IOrderItemActionContext)context, factory);
            var orderOperations = base.GetOperations((IOrderActionContext)context, factory);

            // Union yields item operations first and skips any operation equal to one already
            // yielded, by the operations' default equality; the merge is deferred until
            // enumeration.
            return itemOperations.Union(orderOperations);
        }
    }
}
