/*
 * Reports the state of counter recalculation: when the last run happened, its status text, and
 * whether a full recalculation task exists along with its status. The constructor wraps the
 * nullable timestamp in GrpcDateTimeOffset so it can travel over protobuf-net.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.CommonGrpc.Data;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Settings
{
    [ProtoContract]
    [DataContract]
    public sealed class CountersRecalculateInfo
    {
        /// <summary>
        /// Public parameterless constructor for serializers; members then start as null or false
        /// until filled.
        /// </summary>
        public CountersRecalculateInfo()
        {
        }
        
        public CountersRecalculateInfo(DateTimeOffset? lastRecalculate, string recalculateStatus, bool fullRecalculateCountersTaskExists, string fullRecalculateCountersTaskStatus)
        {
            // A missing timestamp maps to null rather than a wrapped default date, so an absent
            // value stays absent on the wire.
            LastRecalculate = lastRecalculate.HasValue ? new GrpcDateTimeOffset(lastRecalculate.Value) : null;
            RecalculateStatus = recalculateStatus;
            FullRecalculateCountersTaskExists = fullRecalculateCountersTaskExists;
            FullRecalculateCountersTaskStatus = fullRecalculateCountersTaskStatus;
        }

        [ProtoMember(1)]
        [DataMember(IsRequired = false)]
        public GrpcDateTimeOffset LastRecalculate { get; set; }

        [DataMember]
        [ProtoMember(2)]
        public string RecalculateStatus { get; set; }

        [DataMember]
        [ProtoMember(3)]
        public bool FullRecalculateCountersTaskExists { get; set; }

        [DataMember]
        [ProtoMember(4)]
        public string FullRecalculateCountersTaskStatus { get; set; }
    }
}
