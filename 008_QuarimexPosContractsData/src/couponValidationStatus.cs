/*
 * Validity result for a coupon with an optional fault reason; no contract name is set, so the type
 * name is used.
 */
using System.Runtime.Serialization;
using Quarimex.Pos.Contracts.Exceptions;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract]
    public class CouponValidationStatus
    {
        [DataMember(Name = "isValid")]
        public bool IsValid { get; set; }

        [DataMember(Name = "reason")]
        public QuarimexFaultReason? Reason { get; set; }
        
        public CouponValidationStatus()
        {
        }

        public CouponValidationStatus(bool isValid, QuarimexFaultReason? reason)
        {
            this.IsValid = isValid;
            this.Reason = reason;
        }

        public CouponValidationStatus(bool isValid)
        {
            this.IsValid = isValid;
        }

        /// <summary>
        /// Always marks the status invalid.
        /// </summary>
        public CouponValidationStatus(QuarimexFaultReason reason)
        {
            this.IsValid = false;
            this.Reason = reason;
        }

        [IgnoreDataMember]
        public static CouponValidationStatus Success { get; } = new CouponValidationStatus(true);
    }
}
