/*
 * Holds a flattened organization row that joins organization fields with its legal entity name,
 * network name and a license flag, using optional protobuf tags 1 to 14 alongside DataContract.
 * Unlike Organization, it has no nested settings and no computed members, and it is sealed.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract]
    [ProtoContract]
    public sealed class SimplifiedOrganization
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
        public string ImageUrl { get; set; }

        [DataMember]
        [ProtoMember(5)]
        public Guid LegalEntityId { get; set; }

        [DataMember]
        [ProtoMember(6)]
        public string LegalEntityName { get; set; }

        [DataMember]
        [ProtoMember(7)]
        public string CurrencyIsoName { get; set; }

        [DataMember]
        [ProtoMember(8)]
        public short CompanyId { get; set; }

        [DataMember]
        [ProtoMember(9)]
        public string NetworkName { get; set; }

        [DataMember]
        [ProtoMember(10)]
        public bool IsActive { get; set; }

        /// <summary>
        /// Organization has no matching member, so this must be filled from some other source when
        /// rows are built.
        /// </summary>
        [DataMember]
        [ProtoMember(11)]
        public bool HasLicense { get; set; }

        [DataMember]
        [ProtoMember(12)]
        public bool MarkedToDelete { get; set; }

        [DataMember]
        [ProtoMember(13)]
        public TransitionStatus TransitionStatus { get; set; }

        /// <summary>
        /// Nullable, so null rather than Guid.Empty stands for no value.
        /// </summary>
        [DataMember]
        [ProtoMember(14)]
        public Guid? UocId { get; set; }
    }
}
