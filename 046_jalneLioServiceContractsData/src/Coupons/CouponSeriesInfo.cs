/*
 * Extends the light coupon series with its full list of coupons, under the data contract name
 * couponSeriesInfo.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Coupons
{
    [DataContract(Name = "couponSeriesInfo")]
    public class CouponSeriesInfo : CouponSeriesInfoLight
    {
        /// <summary>
        /// Купоны в серии.
        /// </summary>
        [DataMember(IsRequired = true)]
        public IList<CouponInfo> Coupons { get; set; }
    }
}
