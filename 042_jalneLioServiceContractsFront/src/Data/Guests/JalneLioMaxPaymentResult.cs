/*
 * Reply contract for a maximum payment. It gives the external identifier type, the user identifier
 * and the identifier kind the user was found by.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Data.Guests
{
	[DataContract(Name = "JalneLioMaxPaymentResult", Namespace = "Brarovo.Card.Presentation.DTO")]
	public class JalneLioMaxPaymentResult
	{
		[DataMember(IsRequired = true)]
		public JalneLioExternalIdType JalneLioExternalIdType { get; set; }

		[DataMember(IsRequired = true)]
		public string UserId { get; set; }

		/// <summary>
		/// Uses the same flags enum as the request's UserIdType, so it can be compared with the
		/// kinds that were asked for.
		/// </summary>
		[DataMember(IsRequired = true)]
		public MaxPaymentRequestUserIdType FoundByUserIdType { get; set; }
	}
}
