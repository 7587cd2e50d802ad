/*
 * Pairs an organization's id and name with the API clients bound to it; the clients are one
 * optional string rather than a list, while id and name are required by both serializers.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Settings
{
    [ProtoContract]
    [DataContract]
    public sealed class OrganizationWithApiClients
    {
        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(3, IsRequired = false)]
        public string ApiClients { get; set; }
    }
}
