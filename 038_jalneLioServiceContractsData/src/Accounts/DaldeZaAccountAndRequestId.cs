/*
 * Pairs an account with a request Guid, and both members are optional in both serializers.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    [DataContract]
    [ProtoContract]
    public sealed class DaldeZaAccountAndRequestId
    {
// ReSharper disable once UnusedAutoPropertyAccessor.Global
// Usage in fact
        [DataMember]
        [ProtoMember(1)]
        public DaldeZaAccountInfo Account { get; set; }

        /// <summary>
        /// If it is absent on the wire, this stays Guid.Empty.
        /// </summary>
        [DataMember]
        [ProtoMember(2)]
        public Guid RequestId { get; set; }

    }
}
