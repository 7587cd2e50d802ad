/*
 * Request to unbind the guest from the order given by its id, filled through its setter.
 */
namespace Quarimex.Pos.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "unbindGuestFromOrderRequest")]
    public sealed class UnbindGuestFromOrderRequest : IOrderDependentPosCacheRequest
    {
        [DataMember(Name = "orderId")]
        public Guid OrderId { get; set; }
    }
}
