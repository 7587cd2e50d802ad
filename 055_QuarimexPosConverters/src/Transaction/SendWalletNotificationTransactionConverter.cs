/*
 * Converts a domain wallet-notification transaction into its contract DTO, the same DTO type the
 * SMS converter produces, but with the notification type taken from the transaction.
 */
using System;
using Quarimex.Pos.Domain.BO.Transaction;
using SendWalletNotificationTransactionDto = Quarimex.Server.Contracts.Data.Synchronize.Transaction.SendWalletNotificationTransaction;

namespace Quarimex.Pos.Converters.Transaction
{
	public static class SendWalletNotificationTransactionConverter
	{
		public static SendWalletNotificationTransactionDto ToApiDto(this SendWalletNotificationTransaction transaction)
		{
			if (transaction == null)
			{
				throw new ArgumentNullException("transaction");
			}

			var dto = new SendWalletNotificationTransactionDto(
				transaction.Id,
				transaction.Guest.MainServerId,
				transaction.Guest.Id,
				transaction.WalletNotificationType,
				transaction.SmsText,
				transaction.SmsDieTime,
				transaction.CreatedOn,
				transaction.TerminalGroupId);
			dto.FillCommonFields(transaction);
			return dto;
		}
	}
}
