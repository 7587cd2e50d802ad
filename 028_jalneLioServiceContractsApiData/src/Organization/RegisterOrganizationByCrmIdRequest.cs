/*
 * Registers an organization by CRM id. CrmId goes over the wire as "clientId" and is required; the
 * name field is optional.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    [DataContract]
    public class RegisterOrganizationByCrmIdRequest
    {
		[DataMember(Name = "clientId", IsRequired = true)]
		public string CrmId { get; set; }

        [DataMember(Name = "organizationName", IsRequired = false)]
        public string OrganizationName;
	}
}
