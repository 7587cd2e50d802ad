/*
 * Converts a domain send-push transaction into its contract DTO, then copies the shared fields.
 */
using System;
using Quarimex.Pos.Domain.BO.Transaction;
using SendPushTransactionDto = Quarimex.Server.Contracts.Data.Synchronize.Transaction.SendPushTransaction;

namespace Quarimex.Pos.Converters.Transaction
{
	public static class SendPushTransactionConverter
	{
		public static SendPushTransactionDto ToApiDto(this SendPushTransaction transaction)
		{
			if (transaction == null)
			{
				throw new ArgumentNullException("transaction");
			}

			var dto = new SendPushTransactionDto(
				transaction.Id,
				transaction.Guest?.MainServerId,
				transaction.Guest?.Id,
				transaction.SubscriptionId,
				transaction.PushText,
				transaction.PushDieTime,
				transaction.CreatedOn,
				transaction.TerminalGroupId);
			dto.FillCommonFields(transaction);
			return dto;
		}
	}
}
