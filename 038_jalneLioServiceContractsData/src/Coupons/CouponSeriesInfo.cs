/*
 * Extends the light coupon series with its coupon list, which starts empty instead of null.
 * Protobuf-net reaches this type through the base's ProtoInclude tag 100.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Coupons {
    [DataContract(Name = "couponSeriesInfo")]
    [ProtoContract]
    public class CouponSeriesInfo : CouponSeriesInfoLight {
        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public IList<CouponInfo> Coupons { get; set; } = new List<CouponInfo>();

        public CouponSeriesInfo() { }
    }
}
