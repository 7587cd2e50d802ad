/*
 * Adapts the base AdditionalBonusFixedSumAction to IOrderRelatedAction: BuildOperations hands the
 * order context and factory straight to the inherited GetOperations and returns whatever sequence
 * it produces.
 */
namespace evreRia.LoyaltyProgramEngine.Orders
{
    using global::LoyaltyProgramEngine;
    using global::LoyaltyProgramEngine.Operations;
    using System.Collections.Generic;

    public class AdditionalBonusFixedSumOrderAction : global::LoyaltyProgramEngine.Actions.AdditionalBonusFixedSumAction, IOrderRelatedAction
    {

        public IEnumerable<BaseOperation> BuildOperations(OrderRelatedLoyaltyEngineContext context, OperationFactory factory)
        => base.GetOperations(context, factory);
    }
}
