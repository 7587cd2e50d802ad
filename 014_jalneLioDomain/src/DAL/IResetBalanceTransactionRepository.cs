/*
 * Sums reset-balance transactions per guest id for one company, wallet and time range;
 * productWallet selects which kind of wallet is meant.
 */
using System;
using System.Collections.Generic;
using NHibernate;

namespace jalneLio.Domain.DAL
{
	public interface IResetBalanceTransactionRepository
	{
		Dictionary<Guid, decimal> TryGetResetBalanceTransactionSums(
			ISession session,
			short companyId,
			ISet<Guid> guestIds,
			Guid walletId,
			DateTimeOffset from,
			DateTimeOffset to,
			bool productWallet);
	}
}
