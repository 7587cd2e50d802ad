using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Запрос на сброс транзакций в ордере.
    /// </summary>
    [DataContract( Name = "resetRequest" )]
    public sealed class ResetRequest
    {
        /// <summary>
        /// ID заказа, в котором надо выполнить сброс.
        /// </summary>
        [DataMember( Name = "orderId" )]
        public Guid OrderId { get; set; }
    }
}
