/*
 * Tracks one archiving step: the date already processed, the date still to process, and the step's
 * ArchivingCompanyStatus. Both dates are GrpcDateTime references, so either can be null when no
 * date has been recorded.
 */
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.CommonGrpc.Data;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Settings
{
    [ProtoContract]
    [DataContract]
    public sealed class HistoricalDataItem
    {
        [ProtoMember(1, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public GrpcDateTime ProcessedDate { get; set; }

        [DataMember]
        [ProtoMember(2)]
        public GrpcDateTime DateToProcess { get; set; }

        [DataMember]
        [ProtoMember(3)]
        public ArchivingCompanyStatus Status { get; set; }
    }
}
