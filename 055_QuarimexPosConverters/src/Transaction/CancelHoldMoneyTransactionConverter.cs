/*
 * Turns a domain cancel-hold-money transaction into the server DTO, returned as the
 * LightweightTransaction base type. It passes the parent transaction, wallet id, sum and prior
 * balance, then fills the common fields.
 */
using System;
using Quarimex.Pos.Domain.BO.Transaction;
using LightweightTransaction = Quarimex.Server.Contracts.Data.Synchronize.Transaction.LightweightTransaction;

namespace Quarimex.Pos.Converters.Transaction
{
	internal static class CancelHoldMoneyTransactionConverter
	{
		public static LightweightTransaction ToApiDto(this CancelHoldMoneyTransaction transaction)
		{
			if (transaction == null)
			{
				throw new ArgumentNullException(nameof(transaction));
			}
			var result = new Quarimex.Server.Contracts.Data.Synchronize.Transaction.CancelHoldMoneyTransaction(transaction.Id,
				transaction.ParentTransactionId, transaction.Wallet.Id, transaction.Sum, transaction.BalanceBefore, transaction.CreatedOn,
				transaction.TerminalGroupId);
			TransactionConverter.FillCommonFields(result, transaction);
			// The constructor has no count parameter, so Count is copied separately after the
			// common fields are filled.
			result.Count = transaction.Count;
			return result;
		}
	}
}
