/*
 * Describes a network: its pattern organization, its external and CRM ids, its transition status,
 * its company id and two sync switches. The class is sealed and serialized by DataContract and by
 * protobuf with tags 1 to 9. Every member is required except CrmId.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract]
    [ProtoContract]
    public sealed class Network
    {
        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public string ExternalId { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]
        public Guid PatternOrganizationId { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(5, IsRequired = false)]
        public string CrmId { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(6, IsRequired = true)]
        public bool ForcedSyncForAddedOrganizations { get; set; }

        /// <summary>
        /// TransitionStatus comes from jalneLio.Common.Enums. protobuf writes an enum as its
        /// numeric value, so renumbering the enum's members changes how stored data reads back.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(7, IsRequired = true)]
        public TransitionStatus TransitionStatus { get; set; }

        /// <summary>
        /// Short, the same type as the company id in IdAndCompanyId.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(8, IsRequired = true)]
        public short CompanyId { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(9, IsRequired = true)]
        public bool RequestNewGuestsDataFromMainOnRegistration { get; set; }
    }
}
