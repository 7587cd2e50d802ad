/*
 * A wallet refill from an order, adding an optional item count; unlike other wallet transactions
 * its constructor also sets the custom SMS and push flags.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	[DataContract]
	public class RefillWalletFromOrderTransaction : MoneyWalletTransaction
	{
		/// <summary>
		/// Count is stored as given and is not checked against Sum; TryGetRefillCountBySum derives
		/// a count from Sum separately.
		/// </summary>
		public RefillWalletFromOrderTransaction(Guid id, Guid walletId, decimal sum, int? count, decimal? balanceBefore, DateTimeOffset createdOn, bool sendCustomSms, bool sendCustomPush) : base(id, walletId, sum, balanceBefore, createdOn)
		{
			SendCustomSms = sendCustomSms;
			SendCustomPush = sendCustomPush;
			Count = count;
		}

		public RefillWalletFromOrderTransaction()
		{
		}

		[DataMember(Name = "count")]
		public int? Count { get; set; }
	}
}
