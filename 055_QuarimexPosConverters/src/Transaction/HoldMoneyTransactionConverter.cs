/*
 * Turns a domain hold-money transaction into its contract DTO. The constructor takes the identity
 * and amount fields, FillCommonFields adds the shared ones, and the count, external id and
 * notification type are set afterwards.
 */
using System;
using Quarimex.Pos.Domain.BO.Transaction;
using Quarimex.Server.Contracts.Data.Synchronize.Transaction;
using TransactionDto = Quarimex.Server.Contracts.Data.Synchronize.Transaction.HoldMoneyTransaction;

namespace Quarimex.Pos.Converters.Transaction
{
	static class HoldMoneyTransactionConverter
	{
		public static LightweightTransaction ToApiDto(this Domain.BO.Transaction.HoldMoneyTransaction transaction)
		{
			if (transaction == null)
			{
				throw new ArgumentNullException("transaction");
			}

			// Wallet is dereferenced with no check, so it must be set.
			var dto = new TransactionDto(
				transaction.Id,
				transaction.Wallet.Id,
				transaction.Sum,
				transaction.BalanceBefore,
				transaction.CreatedOn,
				transaction.TerminalGroupId);
			dto.FillCommonFields(transaction);
			dto.Count = transaction.Count;
			dto.ExternalTransactionId = transaction.ExternalTransactionId;
			dto.WalletNotificationType = transaction.WalletNotificationType;
			return dto;
		}
	}
}
