/*
 * Pairs an account record with the Guid of the request it belongs to, as two public serialized
 * fields.
 */
using System;

using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    [DataContract]
    public sealed class DaldeZaAccountAndRequestId
    {
        [DataMember]
        public DaldeZaAccountInfo Account;

        [DataMember]
        public Guid RequestId;
    }
}
