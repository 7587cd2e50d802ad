using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Платежи по ордеру
    /// </summary>
    [DataContract( Name = "orderPayments" )]
    public sealed class OrderPayments
    {
        /// <summary>
        /// Id ордера
        /// </summary>
        [DataMember( Name = "orderId" )]
        public Guid OrderId { get; set; }

        /// <summary>
        /// Платежи
        /// </summary>
        [DataMember( Name = "payments" )]
        public WalletPayment[] Payments { get; set; }
    }
}
