/*
 * Converts a domain welcome-bonus transaction into its contract DTO. Wallet id, sum, balance and
 * creation time go to the constructor, FillCommonFields adds the shared fields, and the
 * notification type is copied last, unchanged.
 */
using System;
using Quarimex.Pos.Domain.BO.Transaction;
using WelcomeBonusTransactionDto = Quarimex.Server.Contracts.Data.Synchronize.Transaction.WelcomeBonusTransaction;

namespace Quarimex.Pos.Converters.Transaction
{
	public static class WelcomeBonusTransactionConverter
	{
		public static WelcomeBonusTransactionDto ToApiDto(this WelcomeBonusTransaction transaction)
		{
			if (transaction == null)
			{
				throw new ArgumentNullException("transaction");
			}

			var dto = new WelcomeBonusTransactionDto(
				transaction.Id,
				transaction.Wallet.Id,
				transaction.Sum,
				transaction.BalanceBefore,
				transaction.CreatedOn,
				transaction.TerminalGroupId);
			dto.FillCommonFields(transaction);
			dto.WalletNotificationType = transaction.WalletNotificationType;
			return dto;
		}
	}
}
