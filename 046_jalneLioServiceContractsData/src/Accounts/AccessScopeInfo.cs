/*
 * Serializable record of one scope a user can reach: organization, network and legal-entity Guids,
 * their external string ids, a 16-bit company number and the site permissions granted in that
 * scope.
 */
using System;

using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    [DataContract]
    public class AccessScopeInfo
    {
        [DataMember]
        public Guid OrganizationId { get; set; }

        [DataMember]
        public Guid NetworkId { get; set; }

        [DataMember]
        public Guid LegalEntityId { get; set; }

        /// <summary>
        /// External ids are plain strings that may be null; nothing here checks them against the
        /// Guids.
        /// </summary>
        [DataMember]
        public string OrganizationExternalId { get; set; }

        [DataMember]
        public string NetworkExternalId { get; set; }

        /// <summary>
        /// Flags. DaldeZaAccessInfo ORs these across all scopes.
        /// </summary>
        [DataMember]
        public DaldeZaPermissions SitePermissions { get; set; }

        [DataMember]
        public short CompanyId { get; set; }
    }
}
