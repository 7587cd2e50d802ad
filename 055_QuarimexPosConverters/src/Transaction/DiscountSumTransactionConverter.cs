/*
 * Turns a domain discount-sum transaction into its server DTO from the id, sum, creation time,
 * action id and terminal group. The marketing campaign id is copied after the common fields are
 * filled.
 */
using System;
using Quarimex.Pos.Domain.BO.Transaction;
using DiscountSumTransactionDto = Quarimex.Server.Contracts.Data.Synchronize.Transaction.DiscountSumTransaction;

namespace Quarimex.Pos.Converters.Transaction
{
	public static class DiscountSumTransactionConverter
	{
		public static DiscountSumTransactionDto ToApiDto(this DiscountSumTransaction transaction)
		{
			if (transaction == null)
			{
				throw new ArgumentNullException(nameof(transaction));
			}
			var result = new DiscountSumTransactionDto(transaction.Id, transaction.Sum, transaction.CreatedOn, transaction.ActionId,
				transaction.TerminalGroupId);
			TransactionConverter.FillCommonFields(result, transaction);
			result.MarketingCampaignId = transaction.MarketingCampaignId;
			return result;
		}
	}
}
