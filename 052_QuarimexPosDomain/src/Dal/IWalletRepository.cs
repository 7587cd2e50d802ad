/*
 * Loads and saves wallets by Guid id.
 */
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.WalletHelpers;
using System;

namespace Quarimex.Pos.Domain.Dal
{
	public interface IWalletRepository
	{
		Wallet Get(Guid id);

		void Save(Wallet wallet);
	}
}
