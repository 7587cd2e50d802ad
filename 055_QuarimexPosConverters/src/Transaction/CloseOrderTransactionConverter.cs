/*
 * Turns a domain close-order transaction into its server DTO, made from the id, order id, creation
 * time, sum and terminal group, with the shared fields then set by
 * TransactionConverter.FillCommonFields.
 */
using System;
using Quarimex.Pos.Domain.BO.Transaction;

namespace Quarimex.Pos.Converters.Transaction
{
	public static class CloseOrderTransactionConverter
	{
		public static Quarimex.Server.Contracts.Data.Synchronize.Transaction.CloseOrderTransaction ToApiDto(this CloseOrderTransaction transaction)
		{
			if (transaction == null)
			{
				throw new ArgumentNullException(nameof(transaction));
			}
			var result = new Quarimex.Server.Contracts.Data.Synchronize.Transaction.CloseOrderTransaction(transaction.Id, transaction.OrderId.Value, transaction.CreatedOn,
				transaction.Sum, transaction.TerminalGroupId);
			TransactionConverter.FillCommonFields(result, transaction);
			return result;
		}
	}
}
