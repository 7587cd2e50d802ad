/*
 * Lets PaymentAction act as an IOrderRelatedAction by forwarding the order context and factory to
 * the inherited GetOperations and returning its operations unchanged.
 */
using System.Collections.Generic;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

namespace evreRia.LoyaltyProgramEngine.Orders
{
    public class PaymentOrderAction : PaymentAction, IOrderRelatedAction
    {
        /// <summary>
        /// The new modifier hides an inherited BuildOperations with this signature, so callers
        /// holding a PaymentAction reference reach the base method, not this one.
        /// </summary>
        public new IEnumerable<BaseOperation> BuildOperations(OrderRelatedLoyaltyEngineContext context,
            OperationFactory factory)
        {
            return GetOperations(context, factory);
        }
    }
}
