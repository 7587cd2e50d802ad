/*
 * Pairs an account record with an array of its organization bindings, as two public serialized
 * fields.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    [DataContract]
    public sealed class DaldeZaAccountAndRightsInfo
    {
        [DataMember]
        public DaldeZaAccountInfo Account;

        [DataMember]
        public OrganizationUserBinding[] UserRights;
    }
}
