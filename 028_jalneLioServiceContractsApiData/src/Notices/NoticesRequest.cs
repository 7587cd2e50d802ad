/*
 * Request contract carrying an organization id and notices text, both required.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Notices
{
    [DataContract]
    public class NoticesRequest
    {
        /// <summary>
        /// A string here, while NoticesResponse uses a Guid.
        /// </summary>
        [DataMember(Name = "organizationId", IsRequired = true)]
        public string OrganizationId { get; set; }

        [DataMember(Name = "notices", IsRequired = true)]
        public string Notices { get; set; }
    }
}
