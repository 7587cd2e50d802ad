/*
 * Converts a domain set-guest-category transaction into its contract DTO; unlike the removal
 * converter it also carries the action id. FillCommonFields then copies the shared fields.
 */
using System;
using Quarimex.Pos.Domain.BO.Transaction;
using SetGuestCategoryTransactionDto = Quarimex.Server.Contracts.Data.Synchronize.Transaction.SetGuestCategoryTransaction;

namespace Quarimex.Pos.Converters.Transaction
{
	public static class SetGuestCategoryTransactionConverter
	{
		public static SetGuestCategoryTransactionDto ToApiDto(this SetGuestCategoryTransaction transaction)
		{
			if (transaction == null)
			{
				throw new ArgumentNullException("transaction");
			}

			var dto = new SetGuestCategoryTransactionDto(
				transaction.Id,
				transaction.GuestCategoryId,
				transaction.CreatedOn,
				transaction.ActionId,
				transaction.TerminalGroupId);
			dto.FillCommonFields(transaction);
			return dto;
		}
	}
}
