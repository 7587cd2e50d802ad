/*
 * Collects the conflicts found when moving data to a network: guest track clashes, anonymous guest
 * track clashes, and lists of certificate numbers, counteragents and custom counters. Every list
 * starts empty with capacity zero.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract]
    [ProtoContract]
    public class MigrateToNetworkConflicts
    {
        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public IList<GuestTrackConflict> GuestTrackConflicts { get; set; } = new List<GuestTrackConflict>(0);

        [DataMember(IsRequired = false)]
        [ProtoMember(2, IsRequired = true)]
        public IList<AnonymousGuestTrackConflict> AnonymousGuestTrackConflicts { get; set; } = new List<AnonymousGuestTrackConflict>(0);

        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public IList<string> CertificateNumberConflicts { get; set; } = new List<string>(0);

        [DataMember(IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]
        public IList<string> CounteragentConflicts { get; set; } = new List<string>(0);

        [DataMember(IsRequired = false)]
        [ProtoMember(5, IsRequired = true)]
        public IList<string> CustomCounterConflicts { get; set; } = new List<string>(0);

        /// <summary>
        /// Sums all five lists and is kept out of protobuf. A null anonymous or custom counter list
        /// counts as zero, while the other three are read directly. For example, 2 track, a null
        /// anonymous list, 1 custom, 3 counteragent and 0 certificate entries give 6.
        /// </summary>
        [ProtoIgnore]
        public int ConflictsCount =>
            GuestTrackConflicts.Count +
            (AnonymousGuestTrackConflicts?.Count ?? 0) +
            (CustomCounterConflicts?.Count ?? 0) +
            CounteragentConflicts.Count +
            CertificateNumberConflicts.Count;
    }
}
