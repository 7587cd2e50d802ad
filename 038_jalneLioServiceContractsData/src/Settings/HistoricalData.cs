/*
 * Groups archiving progress for a company: one item for statistics gathering, one for archive
 * counter calculation, and the archiving date. All three are optional on both serializers, so any
 * of them may arrive as null.
 */
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.CommonGrpc.Data;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Settings
{
    [ProtoContract]
    [DataContract]
    public sealed class HistoricalData
    {
        [ProtoMember(1, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public HistoricalDataItem StatisticsGathering { get; set; }

        [ProtoMember(2, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public HistoricalDataItem ArchiveCountersCalculation { get; set; }

        [ProtoMember(3, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public GrpcDateTime ArchivingDate { get; set; }
    }
}
