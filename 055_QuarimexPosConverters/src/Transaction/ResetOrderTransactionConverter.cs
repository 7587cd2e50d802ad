/*
 * Converts a domain reset-order transaction into its contract DTO and then copies the shared
 * fields.
 */
using System;
using Quarimex.Pos.Domain.BO.Transaction;
using ResetOrderTransactionDto = Quarimex.Server.Contracts.Data.Synchronize.Transaction.ResetOrderTransaction;

namespace Quarimex.Pos.Converters.Transaction
{
	public static class ResetOrderTransactionConverter
	{
		public static ResetOrderTransactionDto ToApiDto(this ResetOrderTransaction transaction)
		{
			if (transaction == null)
			{
				throw new ArgumentNullException("transaction");
			}

			var dto = new ResetOrderTransactionDto(
				transaction.Id,
				transaction.OrderId.Value,
				transaction.CreatedOn,
				transaction.TerminalGroupId);
			dto.FillCommonFields(transaction);
			return dto;
		}
	}
}
