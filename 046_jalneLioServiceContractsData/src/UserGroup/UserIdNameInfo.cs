/*
 * User variant of IdNameEntity, serialized under the contract name userIdNameInfo.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.UserGroup
{
    [DataContract(Name = "userIdNameInfo")]
    [KnownType(typeof (UserIdNameInfo))]
    public sealed class UserIdNameInfo : IdNameEntity
    {
    }
}
