/*
 * Request to unbind every coupon from the order given by its id; it has only the default
 * constructor.
 */
namespace Quarimex.Pos.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "unbindAllCouponsFromOrderRequest")]
    public sealed class UnbindAllCouponsFromOrderRequest : IOrderDependentPosCacheRequest
    {
        [DataMember(Name = "orderId")]
        public Guid OrderId { get; set; }
    }
}
