/*
 * Lets the base CertificatePaymentAction act as an order-related action: BuildOperations passes
 * the order context and operation factory unchanged to the inherited GetOperations and returns its
 * sequence.
 */
namespace evreRia.LoyaltyProgramEngine.Orders
{
    using global::LoyaltyProgramEngine;
    using global::LoyaltyProgramEngine.Operations;
    using System.Collections.Generic;

    public class CertificatePaymentOrderAction : global::LoyaltyProgramEngine.Actions.CertificatePaymentAction, IOrderRelatedAction
    {

        public IEnumerable<BaseOperation> BuildOperations(OrderRelatedLoyaltyEngineContext context, OperationFactory factory)
        => base.GetOperations(context, factory);
    }
}
