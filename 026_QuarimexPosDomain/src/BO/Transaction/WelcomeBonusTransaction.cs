/*
 * Welcome bonus credited to a wallet, with no order and no prior balance recorded.
 */
using Quarimex.Pos.Domain.BO.Wallet;
using System;

namespace Quarimex.Pos.Domain.BO.Transaction
{
	/// <summary>
	/// Транзакция начисления приветственного бонуса.
	/// </summary>
	public class WelcomeBonusTransaction : MoneyWalletTransaction
	{
		protected WelcomeBonusTransaction() { }

		public WelcomeBonusTransaction(Guest guest, Wallet.Wallet wallet, decimal sum, DateTimeOffset createdOn) :
			base(guest, createdOn, sum, null, wallet)
		{
			// Runs after the base constructor. Zero is allowed; only negative sums throw.
			if (sum < decimal.Zero)
				throw new ArgumentException("Sum cannot be less than zero.");
		}

	}
}
