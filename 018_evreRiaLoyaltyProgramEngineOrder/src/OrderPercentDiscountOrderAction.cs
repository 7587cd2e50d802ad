/*
 * Adapts the base OrderPercentDiscountAction to IOrderRelatedAction: BuildOperations passes the
 * order context and operation factory unchanged to the inherited GetOperations and returns its
 * sequence.
 */
namespace evreRia.LoyaltyProgramEngine.Orders
{
    using global::LoyaltyProgramEngine;
    using global::LoyaltyProgramEngine.Operations;
    using System.Collections.Generic;

    public class OrderPercentDiscountOrderAction : global::LoyaltyProgramEngine.Actions.OrderPercentDiscountAction, IOrderRelatedAction
    {

        public IEnumerable<BaseOperation> BuildOperations(OrderRelatedLoyaltyEngineContext context, OperationFactory factory)
        => base.GetOperations(context, factory);
    }
}
