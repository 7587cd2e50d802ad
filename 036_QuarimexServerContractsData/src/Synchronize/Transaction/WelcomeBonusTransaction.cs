using System;
using System.Runtime.Serialization;


namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	/// <summary>
	/// A wallet welcome bonus that adds only a sign check on the amount.
	/// </summary>
	[DataContract]
	public class WelcomeBonusTransaction : MoneyWalletTransaction
	{
		public WelcomeBonusTransaction()
		{
		}

		public WelcomeBonusTransaction(Guid id, Guid walletId, decimal sum, decimal? balanceBefore, DateTimeOffset createdOn) : base(id, walletId, sum, balanceBefore, createdOn)
		{
			// Rejects negative sums and allows zero; the check runs after the base constructor has
			// stored the value, and the empty constructor skips it.
			if (sum < 0) throw new ArgumentException("Sum cannot be less than zero.");
		}
	}
}
