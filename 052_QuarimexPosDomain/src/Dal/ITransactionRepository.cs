/*
 * Transaction access: load and save, find wallet and order transaction ids, compute a guest's
 * wallet balance, reassign item guests and lock.
 */
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.WalletHelpers;
using jalneLio.Common.Concurrent.Dispatching;
using System;
using System.Collections.Generic;

namespace Quarimex.Pos.Domain.Dal
{
	public interface ITransactionRepository
	{
		Transaction Get(Guid id);

		/// <summary>
		/// Paging uses limit and offset; the date filter and balance type are optional and default
		/// to null.
		/// </summary>
		IList<Guid> FindWalletTransactions(Guid walletId, int limit, int offset, DateTime? dateFrom = default(DateTime?), Wallet.WalletBalanceType? balanceType = default(Wallet.WalletBalanceType?));

		IList<Guid> FindOrderTransactionIds(Guid orderId);

		/// <summary>
		/// The balance is nullable, and a ratio argument is passed with the accounting pool.
		/// </summary>
		decimal? GetWalletBalance(Guid guestId, AccountingPool pool, decimal ratio);

		void ChangeTransactionItemGuest(Guid id, Guid newGuestId);

		void Save(Transaction entity);

		void LockOnTransaction(LockModeType lockMode);
	}
}
