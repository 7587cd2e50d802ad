/*
 * Maps wallets in two ways: an engine balance record to the POS contract, and a domain wallet to
 * the server sync contract along with the owning guest's ids.
 */
using System;
using Quarimex.Pos.Contracts.Data;
using LoyaltyProgramEngine.Context;

namespace Quarimex.Pos.Converters
{
	public static class UserWalletConverter
	{
		public static UserWallet ToDto(this IPaymentBalanceInfo userWallet)
		{
			if (userWallet == null)
			{
				throw new ArgumentNullException("userWallet");
			}

			// The program name and integer flag come from the wallet definition, and the balance
			// comes from the record itself.
			return new UserWallet(
                userWallet.Id,
				userWallet.Wallet.ProgramName,
				userWallet.Wallet.IsInteger,
				userWallet.Balance);
		}

		public static Server.Contracts.Data.Synchronize.Operational.UserWallet ToApiDto(this Domain.BO.UserWallet userWallet)
		{
			if (userWallet == null)
			{
				throw new ArgumentNullException("userWallet");
			}

			// Guest is read without a check, so the wallet passed in must have its Guest set.
			return new Server.Contracts.Data.Synchronize.Operational.UserWallet(
                userWallet.Id,
				userWallet.WalletId,
				userWallet.RawBalance,
				userWallet.Guest.MainServerId,
                userWallet.Guest.Id,
                userWallet.IsDeleted);
		}
	}
}
