/*
 * Records a wallet balance change from merging wallets, carrying a signed Sum and the balance
 * before it. Its balance contribution is the MoneyTransaction default, the Sum.
 */
#nullable enable
using System;
using System.ComponentModel.DataAnnotations.Schema;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Transaction
{
	/// <summary>
	/// Транзакция слияния кошельков
	/// </summary>
	public class MergeWalletsTransaction : MoneyWalletTransaction
	{
		/// <summary>
		/// Required by NH
		/// </summary>
		protected MergeWalletsTransaction()
			: base() { }

		/// <summary>
		/// Resolves the login and wallet id from the user wallet and delegates to the other base
		/// constructor. The sign of sum is not checked.
		/// </summary>
		public MergeWalletsTransaction(UserWallet uw, decimal sum, decimal balanceBefore, DateTimeOffset? createdOn = null, Guid? terminalGroupId = null)
			: base(uw, sum, balanceBefore, createdOn, terminalGroupId)
		{
		}

		public MergeWalletsTransaction(SpecificLoginInfo sli, Guid walletId,  decimal sum, decimal balanceBefore, DateTimeOffset? createdOn = null, Guid? terminalGroupId = null)
			: base(sli, walletId, sum, balanceBefore, createdOn, terminalGroupId)
		{
		}

		public override TransactionType TransactionType => TransactionType.MergeWallets;
	}
}
