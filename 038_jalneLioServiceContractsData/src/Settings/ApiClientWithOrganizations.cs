/*
 * Flattened, display-oriented view of an API client together with its organizations: the raw type
 * and state enums travel next to their localized texts. Id, UserName, StringKey and
 * ApiClientTypeLocalized are required by both serializers; the other eleven members are optional.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Settings
{
    [ProtoContract]
    [DataContract]
    public sealed class ApiClientWithOrganizations
    {
        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public string UserName { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public string StringKey { get; set; }

        /// <summary>
        /// Organizations arrive as one string rather than a collection, so any splitting into
        /// separate entries happens wherever this value is consumed.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ProtoMember(4)]
        public string Organizations { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(5)]
        public string Comment { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(6)]
        public string ApplicationName { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(7)]
        public string OwnerName { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(8)]
        public ApiClientType ApiClientType { get; set; }

        /// <summary>
        /// Required, while ApiClientStateLocalized is optional, so a sender must always supply the
        /// type text even when it leaves the state text out.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(9, IsRequired = true)]
        public string ApiClientTypeLocalized { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(10)]
        public ApiClientState ApiClientState { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(11)]
        public string ApiClientStateLocalized { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(12)]
        public string BlockReason { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(13)]
        public string Licenses { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(14)]
        public short? CompanyId { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(15)]
        public string DisplayName { get; set; }
    }
}
