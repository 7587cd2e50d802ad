using System;
using System.Runtime.Serialization;

using ProtoBuf;

namespace jalneLio.Service.Contracts.CommonGrpc.Data
{
    /// <summary>
    /// A DateTimeOffset as carried by protobuf (gRPC) and data contracts: the ticks of its clock
    /// time and its offset in minutes. A null reference stands for "no date".
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class GrpcDateTimeOffset
    {
        /// <summary>
        /// Stands for default(DateTimeOffset) where a date is required but none was sent.
        /// </summary>
        public static readonly GrpcDateTimeOffset Default = new GrpcDateTimeOffset(default(DateTimeOffset));

        /// <summary>
        /// For serializers.
        /// </summary>
        private GrpcDateTimeOffset()
        {
        }

        public GrpcDateTimeOffset(DateTimeOffset value)
        {
            Ticks = value.Ticks;
            OffsetMinutes = (int)value.Offset.TotalMinutes;
        }

        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public long Ticks { get; private set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public int OffsetMinutes { get; private set; }

        public DateTimeOffset ToDateTimeOffset()
        {
            return new DateTimeOffset(Ticks, TimeSpan.FromMinutes(OffsetMinutes));
        }

        public static implicit operator GrpcDateTimeOffset(DateTimeOffset value)
        {
            return new GrpcDateTimeOffset(value);
        }

        /// <summary>
        /// A null DateTimeOffset gives a null wrapper.
        /// </summary>
        public static implicit operator GrpcDateTimeOffset(DateTimeOffset? value)
        {
            return value.HasValue ? new GrpcDateTimeOffset(value.Value) : null;
        }

        public static implicit operator DateTimeOffset(GrpcDateTimeOffset value)
        {
            return value.ToDateTimeOffset();
        }

        /// <summary>
        /// A null wrapper gives a null DateTimeOffset.
        /// </summary>
        public static implicit operator DateTimeOffset?(GrpcDateTimeOffset value)
        {
            return value?.ToDateTimeOffset();
        }
    }
}
