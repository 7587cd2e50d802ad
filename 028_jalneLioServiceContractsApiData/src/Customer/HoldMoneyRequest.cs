/*
 * Carries a customer id, a wallet id and a decimal sum for a money hold, plus an optional
 * transaction id and comment.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer {
	[DataContract]
	public class HoldMoneyRequest {
		/// <summary>
		/// Private, so outside code must supply the fields through the public constructor.
		/// </summary>
		private HoldMoneyRequest() { }

		public HoldMoneyRequest(Guid? transactionId, Guid customerId, Guid walletId, decimal sum, string comment) {
			TransactionId = transactionId;
			CustomerId = customerId;
			WalletId = walletId;
			Sum = sum;
			Comment = comment;
		}

		/// <summary>
		/// Nullable and not required, unlike the ids and sum.
		/// </summary>
		[DataMember(Name = "transactionId")]
		public Guid? TransactionId { get; set; }

		[DataMember(Name = "customerId", IsRequired = true)]
		public Guid CustomerId { get; set; }

		[DataMember(Name = "walletId", IsRequired = true)]
		public Guid WalletId { get; set; }

		[DataMember(Name = "sum", IsRequired = true)]
		public decimal Sum { get; set; }

		[DataMember(Name = "comment")]
		public string Comment { get; set; }
	}
}
