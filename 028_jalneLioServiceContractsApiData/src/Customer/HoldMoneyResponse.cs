/*
 * Returns a hold's transaction id; unlike the request's id it is never null.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer {
	[DataContract]
	public class HoldMoneyResponse {
		public HoldMoneyResponse(Guid transactionId) {
			TransactionId = transactionId;
		}

		[DataMember(Name = "transactionId")]
		public Guid TransactionId { get; private set; }
	}
}
