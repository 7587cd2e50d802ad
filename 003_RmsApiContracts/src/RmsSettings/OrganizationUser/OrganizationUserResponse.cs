/*
 * Response wrapping the required array of OrganizationUser entries under users.
 */
using System.Runtime.Serialization;

namespace RmsApi.Contracts.RmsSettings.OrganizationUser
{
    [DataContract]
    public class OrganizationUserResponse
    {
        [DataMember(Name = "users", IsRequired = true)]
        public OrganizationUser[] Users { get; set; }
    }
}
