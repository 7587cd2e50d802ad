/*
 * Converts a domain send-SMS transaction into the wallet-notification contract DTO, since there is
 * no separate SMS DTO used here. The notification type is fixed, not read from the transaction.
 */
using System;
using Quarimex.Pos.Domain.BO.Transaction;
using Quarimex.Server.Contracts.Data.Synchronize.Transaction;
using jalneLio.Common.Enums;
using SendSmsTransactionDto = Quarimex.Server.Contracts.Data.Synchronize.Transaction.SendWalletNotificationTransaction;
using SendSmsTransaction = Quarimex.Pos.Domain.BO.Transaction.SendSmsTransaction;


namespace Quarimex.Pos.Converters.Transaction
{
	public static class SendSmsTransactionConverter
	{
		public static SendSmsTransactionDto ToApiDto(this SendSmsTransaction transaction)
		{
			if (transaction == null)
			{
				throw new ArgumentNullException("transaction");
			}

			var dto = new SendSmsTransactionDto(
				transaction.Id,
				transaction.Guest.MainServerId,
				transaction.Guest.Id,
				WalletNotificationType.SmsOnly,
				transaction.SmsText,
				transaction.SmsDieTime,
				transaction.CreatedOn,
				transaction.TerminalGroupId);
			dto.FillCommonFields(transaction);
			return dto;
		}
	}
}
