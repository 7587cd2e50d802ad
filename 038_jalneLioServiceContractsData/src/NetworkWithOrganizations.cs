/*
 * Bundles a Network with its organizations for one transfer, and the organization list starts
 * empty. PatternOrganizationId at tag 3 sits beside Network, which has its own member of that
 * name, and nothing here keeps the two equal.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract]
    [ProtoContract]
    public sealed class NetworkWithOrganizations
    {
        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public Network Network { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public IList<Organization> Organizations { get; set; } = new List<Organization>();
        
        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public System.Guid PatternOrganizationId { get; set; }
    }
}
