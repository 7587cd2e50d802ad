/*
 * Turns a domain abort-order transaction into its server DTO. The constructor takes the id, order
 * id, creation time, sum and terminal group, and TransactionConverter.FillCommonFields then sets
 * the fields shared by all transactions.
 */
using System;
using Quarimex.Pos.Domain.BO.Transaction;
using AbortOrderTransactionDto = Quarimex.Server.Contracts.Data.Synchronize.Transaction.AbortOrderTransaction;

namespace Quarimex.Pos.Converters.Transaction
{
	public static class AbortOrderTransactionConverter
	{
		public static AbortOrderTransactionDto ToApiDto(this AbortOrderTransaction transaction)
		{
			if (transaction == null)
			{
				throw new ArgumentNullException(nameof(transaction));
			}
			// The order id is read through .Value, so it must be set on the transaction.
			var result = new AbortOrderTransactionDto(transaction.Id, transaction.OrderId.Value, transaction.CreatedOn, transaction.Sum, transaction.TerminalGroupId);
			TransactionConverter.FillCommonFields(result, transaction);
			return result;
		}
	}
}
