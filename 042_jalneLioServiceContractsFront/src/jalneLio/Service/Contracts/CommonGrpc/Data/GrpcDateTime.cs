using System;
using System.Runtime.Serialization;

using ProtoBuf;

namespace jalneLio.Service.Contracts.CommonGrpc.Data
{
    /// <summary>
    /// A DateTime as carried by protobuf (gRPC) and data contracts: its ticks and its kind, so a
    /// value reads back with the precision and kind it was written with. A null reference stands
    /// for "no date".
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class GrpcDateTime
    {
        /// <summary>
        /// For serializers.
        /// </summary>
        private GrpcDateTime()
        {
        }

        public GrpcDateTime(DateTime value)
        {
            Ticks = value.Ticks;
            Kind = value.Kind;
        }

        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public long Ticks { get; private set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public DateTimeKind Kind { get; private set; }

        /// <summary>
        /// The date part: midnight of the stored day, of the stored kind.
        /// </summary>
        public DateTime Date => ToDateTime().Date;

        public DateTime ToDateTime()
        {
            return new DateTime(Ticks, Kind);
        }

        public static implicit operator GrpcDateTime(DateTime value)
        {
            return new GrpcDateTime(value);
        }

        /// <summary>
        /// A null DateTime gives a null wrapper.
        /// </summary>
        public static implicit operator GrpcDateTime(DateTime? value)
        {
            return value.HasValue ? new GrpcDateTime(value.Value) : null;
        }

        /// <summary>
        /// A null wrapper gives a null DateTime.
        /// </summary>
        public static implicit operator DateTime?(GrpcDateTime value)
        {
            return value?.ToDateTime();
        }
    }
}
