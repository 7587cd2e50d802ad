/*
 * Request to change a customer's wallet balance by a sum, with a free-text comment.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer
{
	[DataContract]
	public class ChangeUserBalanceRequest
	{
		private ChangeUserBalanceRequest() {}

		public ChangeUserBalanceRequest(Guid customerId, Guid walletId, decimal sum, string comment)
		{
			CustomerId = customerId;
			WalletId = walletId;
			Sum = sum;
			Comment = comment;
		}

		/// <summary>
		/// None of the members is marked required, so missing ones read as Guid.Empty, 0 or null.
		/// </summary>
		[DataMember(Name = "customerId")]
		public Guid CustomerId { get; set; }

		[DataMember(Name = "walletId")]
		public Guid WalletId { get; set; }

		[DataMember(Name = "sum")]
		public decimal Sum { get; set; }

		[DataMember(Name = "comment")]
		public string Comment { get; set; }
	}
}
