/*
 * Optional schedule for counter recalculation: the hour to run it, the hour to notify when
 * counters were not recalculated, and whether staged recalculation is used. A null hour means no
 * value was supplied.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Settings
{
    [ProtoContract]
    [DataContract]
    public class RecalculateCountersSettings
    {
        [DataMember(IsRequired = false)]
        [ProtoMember(1)]
        public int? CountersRecalculateHour { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(2)]
        public int? NotRecalculatedNotifyHour { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(3)]
        public bool UseStagedRecalculate { get; set; }
    }
}
