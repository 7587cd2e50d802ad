/*
 * Builds the refill-wallet-from-order contract DTO from a domain transaction. Wallet id, sum,
 * count, balance and the notification and push settings go straight to the constructor, and then
 * the shared fields are filled. The notification type is passed through unchanged.
 */
using System;
using Quarimex.Pos.Domain.BO.Transaction;
using RefillWalletFromDeliveriesDto = Quarimex.Server.Contracts.Data.Synchronize.Transaction.RefillWalletFromOrderTransaction;

namespace Quarimex.Pos.Converters.Transaction
{
	public static class RefillWalletFromOrderTransactionConverter
	{
		public static RefillWalletFromDeliveriesDto ToApiDto(this RefillWalletFromOrderTransaction transaction)
		{
			if (transaction == null)
			{
				throw new ArgumentNullException("transaction");
			}

			var dto = new RefillWalletFromDeliveriesDto(
				transaction.Id,
				transaction.Wallet.Id,
				transaction.Sum,
				transaction.Count,
				transaction.BalanceBefore,
				transaction.CreatedOn,
				transaction.WalletNotificationType,
				transaction.SmsText,
				transaction.SendCustomPush,
				transaction.PushText,
				transaction.PushEndpointId,
				transaction.TerminalGroupId);

			dto.FillCommonFields(transaction);
			return dto;
		}
	}
}
