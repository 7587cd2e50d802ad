/*
 * Adapts the base SetGuestCategoryAction to IOrderRelatedAction: BuildOperations passes the order
 * context and operation factory straight to the inherited GetOperations and returns its sequence.
 */
namespace evreRia.LoyaltyProgramEngine.Orders
{
    using global::LoyaltyProgramEngine;
    using global::LoyaltyProgramEngine.Operations;
    using System.Collections.Generic;

    public class SetGuestCategoryOrderAction : global::LoyaltyProgramEngine.Actions.SetGuestCategoryAction, IOrderRelatedAction
    {

        public IEnumerable<BaseOperation> BuildOperations(OrderRelatedLoyaltyEngineContext context, OperationFactory factory)
        => base.GetOperations(context, factory);
    }
}
