/*
 * Gathers reference integrity check results by entity kind: wallets, orders, guest categories,
 * magnet cards, companies, guests and organization-network entities. Each entry points to an
 * organization or a network, names the problem and gives a count. Three boolean flags report
 * transaction and last-visited-organization checks that have no per-item breakdown. All seven
 * lists are required, but nothing initializes them, so a new instance starts with nulls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract]
    public sealed class CorruptedReferenceIntegrityContainer
    {
        [DataMember(IsRequired = true)]
        public IList<CorruptedReferenceIntegrityInfo> Wallets { get; set; }

        [DataMember(IsRequired = true)]
        public IList<CorruptedReferenceIntegrityInfo> Orders { get; set; } 

        [DataMember(IsRequired = true)]
        public IList<CorruptedReferenceIntegrityInfo> GuestCategories { get; set; }

        [DataMember(IsRequired = true)]
        public IList<CorruptedReferenceIntegrityInfo> MagnetCards { get; set; }

        [DataMember(IsRequired = true)]
        public IList<CorruptedReferenceIntegrityInfo> Companies { get; set; }

        [DataMember(IsRequired = true)]
        public IList<CorruptedReferenceIntegrityInfo> Guests { get; set; }

        [DataMember(IsRequired = true)]
        public IList<CorruptedReferenceIntegrityInfo> OrgainzationNetworkEntities { get; set; }
        
        /// <summary>
        /// These flags carry only yes or no, with no count or list of affected records.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool HasWrongAnonymousTransactions { get; set; }


        [DataMember(IsRequired = true)]
        public bool HasTransactionsWithoutGuests { get; set; }

        [DataMember(IsRequired = true)]
        public bool HasLastVisitedOrganizationIdToIncorrectCompany { get; set; }
    }

    [DataContract]
    public sealed class CorruptedReferenceIntegrityInfo
    {
        /// <summary>
        /// Both ids are nullable and optional, so an entry may point to an organization, to a
        /// network or to neither.
        /// </summary>
        [DataMember]
        public Guid? OrganizationId { get; set; }

        [DataMember]
        public Guid? NetworkId { get; set; }

        /// <summary>
        /// Entity is optional, while Name and ResultCount must be present.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Entity { get; set; }

        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public int ResultCount { get; set; } 
    }
}
