/*
 * Converts wallet balances both ways. ToDto builds the POS contract wallet from a loyalty engine
 * balance, using the wallet's program name and integer flag. ToApiDto builds the server wallet
 * from the domain wallet, using its raw balance, deleted flag and both of the guest's ids. Either
 * throws on null input.
 */
using System;
using Quarimex.Pos.Contracts.Data;
using ServerUserWallet = Quarimex.Server.Contracts.Data.Synchronize.Operational.UserWallet;
using UserWalletBo = Quarimex.Pos.Domain.BO.UserWallet;

namespace Quarimex.Pos.Converters
{
	public static class UserWalletConverter
	{
		public static UserWallet ToDto(this LoyaltyProgramEngine.Context.IPaymentBalanceInfo userWallet)
		{
			if (userWallet == null)
			{
				throw new ArgumentNullException(nameof(userWallet));
			}
			return new UserWallet(userWallet.Id, userWallet.Wallet.ProgramName, userWallet.Wallet.IsInteger, userWallet.Balance);
		}

		public static ServerUserWallet ToApiDto(this UserWalletBo userWallet)
		{
			if (userWallet == null)
			{
				throw new ArgumentNullException(nameof(userWallet));
			}
			// Guest must be set, since both its MainServerId and its local Id are read.
			return new ServerUserWallet(userWallet.Id, userWallet.WalletId, userWallet.RawBalance, userWallet.Guest.MainServerId,
				userWallet.Guest.Id, userWallet.IsDeleted);
		}
	}
}
