/*
 * Lists one organization by id and name, with its API clients folded into a single optional
 * string; it is the counterpart of ApiClientWithOrganizations.
 */
namespace jalneLio.Service.Contracts.Data.Settings
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public sealed class OrganizationWithApiClients
    {
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = false)]
        public string ApiClients { get; set; }
    }
}
