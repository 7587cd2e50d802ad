/*
 * A wallet money-hold transaction; its constructor always passes null as balanceBefore, and it
 * adds an optional external transaction id and item count.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	[DataContract]
	public class HoldMoneyTransaction : MoneyWalletTransaction
	{
		public HoldMoneyTransaction(Guid id, Guid walletId, decimal sum, DateTimeOffset createdOn) : base(id, walletId, sum,
			null, createdOn)
		{
		}

		public HoldMoneyTransaction()
		{
		}

		[DataMember(Name = "externalTransactionId")]
		public Guid? ExternalTransactionId { get; set; }

		[DataMember(Name = "count")]
		public int? Count { get; set; }
	}
}
