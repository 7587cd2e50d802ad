/*
 * Request listing coupon strings to validate against one order, identified by its id; both are set
 * through properties.
 */
namespace Quarimex.Pos.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class ValidateCouponsRequest
    {
        [DataMember(Name = "orderId")]
        public Guid OrderId { get; set; }

        [DataMember(Name = "coupons")]
        public string[] Coupons { get; set; }
    }
}
