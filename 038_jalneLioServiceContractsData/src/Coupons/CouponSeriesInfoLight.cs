/*
 * Describes a coupon series without its coupons. It declares CouponSeriesInfo as a subtype through
 * KnownType for DataContract and ProtoInclude tag 100 for protobuf-net, so either serializer can
 * carry the derived form.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.CommonGrpc.Data;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Coupons {
    [DataContract(Name = "couponSeriesInfoLight")]
    [KnownType(typeof(CouponSeriesInfo))]
    [ProtoContract]
    [ProtoInclude(100, typeof(CouponSeriesInfo))]
    public class CouponSeriesInfoLight {
        [DataMember(IsRequired = true)]
        [ProtoMember(1)]
        public Guid Id { get; set; }
        
        [DataMember(IsRequired = true)]
        [ProtoMember(2)]
        public string Name { get; set; }
        
        [DataMember(IsRequired = true)]
        [ProtoIgnore]
        public DateTime WhenCreated
        {
            // An unset whenCreated reads as default(DateTime), and the setter converts through
            // GrpcDateTime.
            get { return whenCreated?.ToDateTime() ?? new DateTime() ; }
            set { whenCreated = value; }

        }

        /// <summary>
        /// Protobuf-net writes this private field, not WhenCreated.
        /// </summary>
        [IgnoreDataMember] [ProtoMember(3, IsRequired = true)] private GrpcDateTime whenCreated;

        [DataMember]
        [ProtoMember(4)]
        public bool IsActive { get; set; }
    }
}
