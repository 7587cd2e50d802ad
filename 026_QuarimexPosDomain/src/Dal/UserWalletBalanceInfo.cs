/*
 * Groups a wallet, a user wallet's id and its balance.
 */
using System;
using Quarimex.Pos.Domain.BO;

namespace Quarimex.Pos.Domain.Dal
{
	public class UserWalletBalanceInfo
	{
		public Wallet Wallet { get; set; }
		public Guid UserWalletId { get; set; }
		public decimal Balance { get; set; }
	}
}
