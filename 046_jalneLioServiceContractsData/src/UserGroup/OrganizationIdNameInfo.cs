/*
 * Organization variant of IdNameEntity, serialized under the contract name organizationIdNameInfo.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.UserGroup
{
    [DataContract(Name = "organizationIdNameInfo")]
    [KnownType(typeof (OrganizationIdNameInfo))]
    public sealed class OrganizationIdNameInfo : IdNameEntity
    {
    }
}
