/*
 * Organization registration request: organization name and address, a user's name, email and
 * password, the legal entity, and a CRM id. Every member is required on deserialization, and CrmId
 * travels under the key "clientId".
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
	[DataContract]
	public class RegisterOrganizationRequest
	{
		[DataMember(Name = "organizationName", IsRequired = true)]
		public string OrganizationName;
		[DataMember(Name = "organizationAddress", IsRequired = true)]
        public string OrganizationAddress;
		[DataMember(Name = "userName", IsRequired = true)]
        public string UserName;
		[DataMember(Name = "userEmail", IsRequired = true)]
        public string UserEmail;
		[DataMember(Name = "userPassword", IsRequired = true)]
        public string UserPassword;
		[DataMember(Name = "legalEntity", IsRequired = true)]
        public LegalEntity LegalEntity;

		[DataMember(Name = "clientId", IsRequired = true)]
		public string CrmId { get; set; }
	}
}
