using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	/// <summary>
	/// A payment from a wallet, adding an optional external transaction id and item count; neither
	/// is set by the constructor.
	/// </summary>
	[DataContract]
	public class PayFromWalletTransaction : MoneyWalletTransaction
	{
		public PayFromWalletTransaction(Guid id, Guid walletId, decimal sum, decimal? balanceBefore, DateTimeOffset createdOn) : base(id, walletId, sum, balanceBefore, createdOn)
		{
		}

		public PayFromWalletTransaction()
		{
		}

		[DataMember(Name = "externalTransactionId")]
		public Guid? ExternalTransactionId { get; set; }

        [DataMember(Name = "count")]
        public int? Count { get; set; }
	}
}
