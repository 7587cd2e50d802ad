/*
 * Converts a domain remove-guest-category transaction into its contract DTO, which needs only the
 * id, category id, creation time and terminal group; FillCommonFields then adds guest, order and
 * the other shared fields.
 */
using System;
using Quarimex.Pos.Domain.BO.Transaction;
using RemoveGuestCategoryTransactionDto = Quarimex.Server.Contracts.Data.Synchronize.Transaction.RemoveGuestCategoryTransaction;

namespace Quarimex.Pos.Converters.Transaction
{
	public static class RemoveGuestCategoryTransactionConverter
	{
		public static RemoveGuestCategoryTransactionDto ToApiDto(this RemoveGuestCategoryTransaction transaction)
		{
			if (transaction == null)
			{
				throw new ArgumentNullException("transaction");
			}

			var dto = new RemoveGuestCategoryTransactionDto(
				transaction.Id,
				transaction.GuestCategoryId,
				transaction.CreatedOn,
				transaction.TerminalGroupId);
			dto.FillCommonFields(transaction);
			return dto;
		}
	}
}
