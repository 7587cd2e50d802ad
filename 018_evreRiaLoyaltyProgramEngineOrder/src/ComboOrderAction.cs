/*
 * Makes the base ComboAction an order-related action whose operations come from two inherited
 * GetOperations calls over the same context, merged into one sequence.
 */
namespace evreRia.LoyaltyProgramEngine.Orders
{
    using System.Linq;
    using global::LoyaltyProgramEngine;
    using global::LoyaltyProgramEngine.Context;
    using global::LoyaltyProgramEngine.Operations;
    using System.Collections.Generic;

    public class ComboOrderAction : global::LoyaltyProgramEngine.Actions.ComboAction, IOrderRelatedAction
    {
        public IEnumerable<BaseOperation> BuildOperations(OrderRelatedLoyaltyEngineContext context, OperationFactory factory)
        {
            // The casts choose which base GetOperations overload runs, item-level first and then
            // order-level, both on the one context object.
            var itemOperations = base.GetOperations((IOrderItemActionContext)context, factory);
            var orderOperations = base.GetOperations((IOrderActionContext)context, factory);

            // Union yields item operations first and drops any operation equal to one already
            // yielded, by the operations' default equality; merging waits until enumeration.
            return itemOperations.Union(orderOperations);
        }
    }
}
