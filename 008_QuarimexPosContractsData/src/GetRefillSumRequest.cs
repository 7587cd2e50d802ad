/*
 * Carries an order id and wallet payments; OrderId has no explicit name, so it is serialized as
 * OrderId, while Payments is serialized as payments.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
	[DataContract(Name = "getRefillSumRequest")]
	public class GetRefillSumRequest
	{
		public GetRefillSumRequest(Guid orderId, WalletPayment[] payments)
		{
			OrderId = orderId;
			Payments = payments;
		}

		[DataMember]
		public Guid OrderId { get; set; }

		[DataMember(Name = "payments")]
		public WalletPayment[] Payments { get; set; }
	}
}
