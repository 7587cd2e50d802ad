/*
 * Identifies a user by a required credential string and a required UserSearchScope value;
 * deserialization needs both.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
	[DataContract(Name = "authInfo")]
	public sealed class AuthInfo
	{
		[DataMember(Name = "searchScope", IsRequired = true)]
		public UserSearchScope SearchScope { get; set; }

		[DataMember(Name = "credential", IsRequired = true)]
		public string Credential { get; set; }
	}
}
