/*
 * Returns the coupons found for a request as an array; the constructor does not check it, so it
 * can be null.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
    [DataContract]
    public class CouponInfoResponse
    {
        public CouponInfoResponse(CouponInfo[] couponInfo)
        {
            CouponInfo = couponInfo;
        }
        
        [DataMember(Name = "couponInfo")]
        public CouponInfo[] CouponInfo { get; private set; }
    }
}
