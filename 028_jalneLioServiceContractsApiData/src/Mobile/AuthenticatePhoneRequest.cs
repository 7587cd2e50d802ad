/*
 * Organization request that adds a required phone number, the only member this type declares
 * itself.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
	[DataContract(Name = "authenticatePhoneRequest")]
    public class AuthenticatePhoneRequest : OrganizationApiRequest
	{
		[DataMember(Name = "phoneNumber", IsRequired = true)]
		public string PhoneNumber { get; set; }
	}
}
