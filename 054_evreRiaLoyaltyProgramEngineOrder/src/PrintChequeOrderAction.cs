/*
 * Lets PrintChequeAction act as an IOrderRelatedAction. BuildOperations passes the order context
 * and operation factory to the inherited GetOperations and returns its operations unchanged,
 * adding no logic.
 */
using System.Collections.Generic;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

namespace evreRia.LoyaltyProgramEngine.Orders
{
    public class PrintChequeOrderAction : PrintChequeAction, IOrderRelatedAction
    {
        public IEnumerable<BaseOperation> BuildOperations(OrderRelatedLoyaltyEngineContext context,
            OperationFactory factory)
        {
            return GetOperations(context, factory);
        }
    }
}
