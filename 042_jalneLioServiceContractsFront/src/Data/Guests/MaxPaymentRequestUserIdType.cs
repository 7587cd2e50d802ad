/*
 * Kinds of user identifier, each a single bit, so they combine with bitwise OR; for example, Card
 * | Id = 18. No member is zero.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Data.Guests
{
	[DataContract(Name = "MaxPaymentRequestUserIdType", Namespace = "Brarovo.Card.Presentation.DTO")]
	[Flags]
	public enum MaxPaymentRequestUserIdType
	{
		[EnumMember]
		Card = 2,

		[EnumMember]
		CardTrack = 4,

		[EnumMember]
		Phone = 8,

		[EnumMember]
		Id = 16,
	}
}
