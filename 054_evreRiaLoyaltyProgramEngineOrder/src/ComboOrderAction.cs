/*
 * Lets ComboAction act as an IOrderRelatedAction by running its item-level and order-level
 * operation builders against the same order context and merging their output.
 */
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Context.Algorithms.Combo;
using LoyaltyProgramEngine.Operations;

namespace evreRia.LoyaltyProgramEngine.Orders
{
    public class ComboOrderAction : ComboAction, IOrderRelatedAction
    {
        public IEnumerable<BaseOperation> BuildOperations(OrderRelatedLoyaltyEngineContext context, OperationFactory factory)
        {
            // The two casts pick the IOrderItemActionContext and IOrderActionContext overloads of
            // GetOperations. Union yields the item operations first, then the order operations,
            // and drops duplicates under the default equality of BaseOperation.
            return GetOperations((IOrderItemActionContext)context, factory).
                   Union(GetOperations((IOrderActionContext) context, factory));
        }

    }
}
