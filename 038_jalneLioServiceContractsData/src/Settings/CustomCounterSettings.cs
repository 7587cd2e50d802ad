/*
 * Settings of one custom counter for a company: its period, readiness, value and counter type,
 * plus creation and last-modified times. The two times live in private GrpcDateTime fields that
 * only protobuf-net serializes, while the data-contract serializer sees DateTime properties that
 * convert to and from those fields.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.CommonGrpc.Data;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Settings
{
    [ProtoContract]
    [DataContract]
    public class CustomCounterSettings
    {
        /// <summary>
        /// Ignored by the data-contract serializer while the matching property is ignored by
        /// protobuf-net, so each serializer handles the creation time exactly once.
        /// </summary>
        [IgnoreDataMember]
        [ProtoMember(7, IsRequired = true)]
        private GrpcDateTime whenCreated;

        [IgnoreDataMember]
        [ProtoMember(8, IsRequired = false)]
        private GrpcDateTime lastModified;

        [DataMember]
        [ProtoMember(1)]
        public Guid Id { get; set; }

        [DataMember]
        [ProtoMember(2)]
        public short CompanyId { get; set; }

        [DataMember]
        [ProtoMember(3)]
        public CounterPeriod Period { get; set; }

        [DataMember]
        [ProtoMember(4)]
        public CounterReadiness Readiness { get; set; }

        [DataMember]
        [ProtoMember(5)]
        public int Value { get; set; }

        [DataMember]
        [ProtoMember(6)]
        public CustomCounterType CounterType { get; set; }

        /// <summary>
        /// An unset field reads as default(DateTime); assignment relies on an implicit conversion
        /// from DateTime to GrpcDateTime.
        /// </summary>
        [DataMember]
        [ProtoIgnore]
        public DateTime WhenCreated { get => whenCreated?.ToDateTime() ?? default; set => whenCreated = value; }

        /// <summary>
        /// Unlike WhenCreated, an unset field reads as null rather than as a default date.
        /// </summary>
        [DataMember]
        [ProtoIgnore]
        public DateTime? LastModified { get => lastModified?.ToDateTime(); set => lastModified = value; }
    }
}
