/*
 * Request to change a wallet balance by a sum for a customer within an organization, with an
 * optional transaction id and comment.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer
{
	[DataContract]
	public class ApiChangeBalanceRequest
	{
		/// <summary>
		/// This member is nullable and not required, so a missing transactionId reads as null
		/// rather than Guid.Empty.
		/// </summary>
		[DataMember(Name = "transactionId", IsRequired = false)]
		public Guid? TransactionId { get; set; }

		[DataMember(Name = "customerId", IsRequired = true)]
		public Guid CustomerId { get; set; }

		[DataMember(Name = "organizationId", IsRequired = true)]
		public Guid OrganizationId { get; set; }

		[DataMember(Name = "walletId", IsRequired = true)]
		public Guid WalletId { get; set; }

		[DataMember(Name = "sum", IsRequired = true)]
		public decimal Sum { get; set; }

		[DataMember(Name = "comment", IsRequired = false)]
		public string Comment { get; set; }
	}
}
