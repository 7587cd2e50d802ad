/*
 * Request naming the transaction whose money hold is to be cancelled; the id is required on the
 * wire and is set through the constructor.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer
{
	[DataContract]
	public class CancelHoldMoneyRequest
	{
		private CancelHoldMoneyRequest() {}

		public CancelHoldMoneyRequest(Guid transactionId)
		{
			TransactionId = transactionId;
		}

		[DataMember(Name = "transactionId", IsRequired = true)]
		public Guid TransactionId { get; set; }
	}
}
