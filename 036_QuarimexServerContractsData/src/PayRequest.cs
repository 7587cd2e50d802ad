namespace Quarimex.Server.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Request on payment for specified orderContract.
    /// </summary>
    [DataContract(Name = "payRequest")]
    public sealed class PayRequest
    {
        /// <summary>
        /// Identifier of the ticket to pay for.
        /// </summary>
        [DataMember(Name = "orderId")]
        public Guid OrderId { get; set; }

        /// <summary>
        /// Transaction identifier.
        /// </summary>
        [DataMember(Name = "transactionId")] 
        public Guid TransactionId { get; set; }

        /// <summary>
        /// Sums to charge per wallet in this transaction; each sum must stay inside that wallet's
        /// PaymentLimit.
        /// </summary>
        [DataMember(Name = "payments")] 
        public WalletPayment[] Payments { get; set; }
    }
}
