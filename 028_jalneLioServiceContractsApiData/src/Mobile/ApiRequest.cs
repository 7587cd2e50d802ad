/*
 * Base request body for the mobile API, carrying a required access token and an optional
 * per-request timeout.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
	[DataContract(Name = "apiRequest")]
	public class ApiRequest
	{
		[DataMember(Name = "accessToken", IsRequired = true)]
		public string AccessToken { get; set; }

		/// <summary>
		/// When the key is absent from the payload, this stays null rather than 0.
		/// </summary>
		[DataMember(Name = "requestTimeoutSeconds", IsRequired = false)]
		public long? RequestTimeoutSeconds { get; set; }
	}
}
