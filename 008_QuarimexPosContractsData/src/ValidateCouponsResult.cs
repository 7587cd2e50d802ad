/*
 * Result mapping each coupon string to its validation status; dictionary keys are unique, so a
 * coupon appears at most once.
 */
namespace Quarimex.Pos.Contracts.Data
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class ValidateCouponsResult
    {
        [DataMember(Name = "coupons")]
        public Dictionary<string, CouponValidationStatus> Coupons { get; set; }
    }
}
