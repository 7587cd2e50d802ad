/*
 * Request naming one coupon string to unbind from the order given by its id, filled through
 * property setters.
 */
namespace Quarimex.Pos.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "unbindCouponFromOrderRequest")]
    public sealed class UnbindCouponFromOrderRequest : IOrderDependentPosCacheRequest
    {
        [DataMember(Name = "orderId")]
        public Guid OrderId { get; set; }

        [DataMember(Name = "coupon")]
        public string Coupon { get; set; }
    }
}
