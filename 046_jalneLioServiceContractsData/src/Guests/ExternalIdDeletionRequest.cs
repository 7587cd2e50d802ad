/*
 * Request naming a phone, an organization external id and the acting user for an external id
 * deletion; all three are required.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract]
    public class ExternalIdDeletionRequest
    {
        [DataMember(IsRequired = true)]
        public string Phone { get; set; }

        [DataMember(IsRequired = true)]
        public string OrganizationExternalId { get; set; }

        [DataMember(IsRequired = true)]
        public string User { get; set; }

        public override string ToString()
        {
            // Formats as "phone:p,org:o,user:u"; null members print as empty.
            return string.Format("phone:{0},org:{1},user:{2}", Phone, OrganizationExternalId, User);
        }
    }
}
