/*
 * User wallet access: by id, a guest's personal wallet, identified or personal wallets, saving,
 * locking and wallet-with-balance lookup.
 */
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.WalletHelpers;
using jalneLio.Common.Concurrent.Dispatching;
using System;
using System.Collections.Generic;

namespace Quarimex.Pos.Domain.Dal
{
	public interface IUserWalletRepository
	{
		UserWallet Get(Guid id);

		/// <summary>
		/// The pool argument defaults to null in both guest lookups.
		/// </summary>
		UserWallet GetPersonalForGuest(Guid id, AccountingPool pool = null);

		IList<UserWallet> GetIdentitiedOrPersonalWalletsForGuest(Guid id, AccountingPool pool = null);

		void Save(UserWallet userWallet);

		void LockOnTransaction(LockModeType lockMode);

		UserWalletBalanceInfo GetWalletWithBalanceForGuest(Guid guestId, AccountingPool pool, decimal balanceToBonus, decimal balanceToMoney);
	}
}
