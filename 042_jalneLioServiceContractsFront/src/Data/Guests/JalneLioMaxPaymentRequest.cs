/*
 * Request contract for a maximum payment: it names a user by an identifier and its kind, and gives
 * the order's full sum, the sum to pay and an organization identifier.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Data.Guests
{
	[DataContract(Name = "JalneLioMaxPaymentRequest", Namespace = "Brarovo.Card.Presentation.DTO")]
	public class JalneLioMaxPaymentRequest
	{
		[DataMember(IsRequired = true)]
		public string UserId { get; set; }

		/// <summary>
		/// This is a flags enum, so the value can combine several identifier kinds, such as Card |
		/// Phone = 10.
		/// </summary>
		[DataMember(IsRequired = true)]
		public MaxPaymentRequestUserIdType UserIdType { get; set; }

		[DataMember(IsRequired = true)]
		public decimal OrderFullSum { get; set; }

		[DataMember(IsRequired = true)]
		public decimal SumToPay { get; set; }

		[DataMember(IsRequired = true)]
		public string JalneLioOrganizationId { get; set; }
	}
}
