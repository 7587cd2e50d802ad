/*
 * Describes one API client login record for both the data-contract and protobuf-net serializers:
 * account name, key, password, licenses, client type and state with a block reason, plus company
 * and display name. Only UserName is required by both serializers; every other member may be
 * absent and then keeps its zero or null value.
 */
using System;
using jalneLio.Common.Enums;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Settings
{
    [ProtoContract]
    [System.Runtime.Serialization.DataContract]
    public sealed class ApiClientLoginEntry
    {
        /// <summary>
        /// Not required on the data-contract side, so a record sent without an identifier arrives
        /// as Guid.Empty.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        [ProtoMember(1)]
        public Guid Id { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public string UserName { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        [ProtoMember(3)]
        public string StringKey { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        [ProtoMember(4)]
        public string Password { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        [ProtoMember(5)]
        public string Comment { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        [ProtoMember(6)]
        public string Licenses { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        [ProtoMember(7)]
        public ApiClientType ApiClientTypeSelected { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        [ProtoMember(8)]
        public ApiClientState ApiClientState { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        [ProtoMember(9)]
        public string BlockReason { get; set; }

        /// <summary>
        /// Nullable, so a record with no company stays distinct from one whose company is 0.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        [ProtoMember(10)]
        public short? CompanyId { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        [ProtoMember(11)]
        public string DisplayName { get; set; }
    }
}
