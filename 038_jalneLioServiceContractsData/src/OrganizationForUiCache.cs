/*
 * Holds a reduced copy of organization fields (identity, CRM and external ids, legal entity,
 * currency, company, time zone, transition status and culture) for both DataContract and
 * protobuf-net. Every member is optional in both serializers, and because the class is sealed,
 * tags 1 to 10 are its whole wire layout.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract]
    [ProtoContract]
    public sealed class OrganizationForUiCache
    {
        [DataMember]
        [ProtoMember(1)]
        public Guid Id { get; set; }

        [DataMember]
        [ProtoMember(2)]
        public string CrmId { get; set; }

        [DataMember]
        [ProtoMember(3)]
        public string Name { get; set; }

        [DataMember]
        [ProtoMember(4)]
        public Guid LegalEntityId { get; set; }

        [DataMember]
        [ProtoMember(5)]
        public string CurrencyIsoName { get; set; }

        /// <summary>
        /// Uses the same short type as Organization.CompanyId, so values copy across without
        /// conversion.
        /// </summary>
        [DataMember]
        [ProtoMember(6)]
        public short CompanyId { get; set; }

        [DataMember]
        [ProtoMember(7)]
        public string ExternalId { get; set; }

        [DataMember]
        [ProtoMember(8)]
        public string TimeZoneId { get; set; }

        [DataMember]
        [ProtoMember(9)]
        public TransitionStatus TransitionStatus { get; set; }

        [DataMember]
        [ProtoMember(10)]
        public string CultureName { get; set; }
    }
}
