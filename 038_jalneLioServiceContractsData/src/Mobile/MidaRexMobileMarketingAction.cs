/*
 * Describes one marketing action for a mobile settings payload, usable with both DataContract and
 * protobuf-net serializers. The period dates live only in GrpcDateTime fields, which protobuf-net
 * writes as members 5 and 6. DataContract skips those fields and uses the nullable DateTime
 * properties instead, which convert on every get and set.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;
using jalneLio.Service.Contracts.CommonGrpc.Data;

namespace jalneLio.Service.Contracts.Data.Mobile
{
    [DataContract, ProtoContract]
    public class MidaRexMobileMarketingAction
    {
        [DataMember(IsRequired = true), ProtoMember(1, IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true), ProtoMember(2, IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true), ProtoMember(3, IsRequired = true)]
        public string Description { get; set; }

        [DataMember(IsRequired = true), ProtoMember(4, IsRequired = true)]
        public string TechInfo { get; set; }

        /// <summary>
        /// Backing store for PeriodFrom; when it is null, the property getter returns null through
        /// the null-conditional call.
        /// </summary>
        [IgnoreDataMember]
        [ProtoMember(5, IsRequired = true)]
        GrpcDateTime periodFrom;

        [IgnoreDataMember]
        [ProtoMember(6, IsRequired = true)]
        GrpcDateTime periodTo;

        [DataMember(IsRequired = true), ProtoIgnore]
        public DateTime? PeriodFrom
        {
            get
            {
                return periodFrom?.ToDateTime();
            }

            set
            {
                // A null DateTime clears the field; any other value goes through GrpcDateTime's
                // explicit conversion operator.
                periodFrom = value.HasValue ? (GrpcDateTime)value.Value : null;
            }
        }

        [DataMember(IsRequired = true), ProtoIgnore]
        public DateTime? PeriodTo
        {
            get
            {
                return periodTo?.ToDateTime();
            }

            set
            {
                periodTo = value.HasValue ? (GrpcDateTime)value.Value : null;
            }
        }

        [DataMember(IsRequired = true), ProtoMember(7, IsRequired = true)]
        public string ImageUrl { get; set; }

        [DataMember(IsRequired = true), ProtoMember(8, IsRequired = true)]
        public string SmallImageUrl { get; set; }
    }
}
