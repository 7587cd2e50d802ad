/*
 * Response wrapping the required array of OrganizationRole entries under the member name roles.
 */
using System.Runtime.Serialization;
using daldeZa.Common.Extensions;

namespace RmsApi.Contracts.RmsSettings.OrganizationUser
{
    [DataContract]
    public class OrganizationRoleResponse
    {
        [DataMember(Name = "roles", IsRequired = true)]
        public OrganizationRole[] Roles { get; set; }
    }
}
