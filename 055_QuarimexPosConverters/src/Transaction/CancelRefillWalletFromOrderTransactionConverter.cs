/*
 * Turns a domain cancel-refill-wallet-from-order transaction into its server DTO. The constructor
 * takes the parent transaction, wallet id, sum, count, prior balance, creation time and terminal
 * group, and the common fields are filled afterwards.
 */
using System;
using Quarimex.Pos.Domain.BO.Transaction;
using CancelRefillWalletFromOrderTransactionDto = Quarimex.Server.Contracts.Data.Synchronize.Transaction.CancelRefillWalletFromOrderTransaction;

namespace Quarimex.Pos.Converters.Transaction
{
	public static class CancelRefillWalletFromOrderTransactionConverter
	{
		public static CancelRefillWalletFromOrderTransactionDto ToApiDto(this CancelRefillWalletFromOrderTransaction transaction)
		{
			if (transaction == null)
			{
				throw new ArgumentNullException(nameof(transaction));
			}
			var result = new CancelRefillWalletFromOrderTransactionDto(transaction.Id, transaction.ParentTransactionId, transaction.Wallet.Id,
				transaction.Sum, transaction.Count, transaction.BalanceBefore, transaction.CreatedOn, transaction.TerminalGroupId);
			TransactionConverter.FillCommonFields(result, transaction);
			return result;
		}
	}
}
