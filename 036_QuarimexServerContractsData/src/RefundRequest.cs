namespace Quarimex.Server.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Request on refund for specified orderContract.
    /// </summary>
    [DataContract(Name = "refundRequest")]
    public sealed class RefundRequest
    {
        /// <summary>
        /// Identifier of the ticket to refund for.
        /// </summary>
        [DataMember(Name = "orderId")]
        public Guid OrderId { get; set; }

        /// <summary>
        /// Transaction identifier.
        /// </summary>
        [DataMember(Name = "transactionId")]
        public Guid TransactionId { get; set; }

        /// <summary>
        /// Refunding information.
        /// </summary>
        [DataMember(Name = "refundInfo")]
        public RefundInfo RefundInfo { get; set; }
    }
}
