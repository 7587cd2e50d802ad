namespace Quarimex.Server.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Notification thrown by sales driver when payment to order has been register.
    /// </summary>
    [DataContract(Name = "orderPayments")]
    public sealed class OrderPayments
    {
        /// <summary>
        /// Identifier of the ticket that was an object of payment operation.
        /// </summary>
        [DataMember(Name = "orderId")]
        public Guid OrderId { get; set; }

        /// <summary>
        /// Payments information for each wallet.
        /// </summary>
        [DataMember(Name = "payments")]
        public WalletPayment[] Payments { get; set; }
    }
}
