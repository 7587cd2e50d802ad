/*
 * Holds the shared conversion helpers for transactions. Two FillCommonFields overloads copy the
 * fields that DTO kinds have in common, and ToApiDtoAbstract sends a base domain transaction to
 * its type-specific ToApiDto extension according to its runtime type. Per-type converters build a
 * DTO with its constructor and then call FillCommonFields. A field set in both places, such as
 * TerminalGroupId, therefore ends up with the value FillCommonFields writes.
 */
using System;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Transaction;
using CertificateTransactionDto = Quarimex.Server.Contracts.Data.Synchronize.Transaction.CertificateTransaction;
using LightweightTransactionDto = Quarimex.Server.Contracts.Data.Synchronize.Transaction.LightweightTransaction;
using TransactionDto = Quarimex.Server.Contracts.Data.Synchronize.Transaction.Transaction;

namespace Quarimex.Pos.Converters.Transaction
{
	public static class TransactionConverter
	{
		/// <summary>
		/// Copies description, guest ids, program code, order, source, campaign and terminal group;
		/// guest ids become null when Guest is null, so transactions without a guest are accepted.
		/// </summary>
		public static void FillCommonFields(this TransactionDto dto, Domain.BO.Transaction.Transaction transaction)
		{
			if (dto == null)
			{
				throw new ArgumentNullException("dto");
			}

			if (transaction == null)
			{
				throw new ArgumentNullException("transaction");
			}

			dto.Description = transaction.Description;
			dto.MainServerGuestId = transaction.Guest?.MainServerId;
			dto.PosGuestId = transaction.Guest?.Id;
			dto.LoyaltyProgramCode = transaction.LoyaltyProgramCode;
			dto.OrderId = transaction.OrderId;
			dto.Source = transaction.Source;
			dto.MarketingCampaignId = transaction.MarketingCampaignId;
			dto.TerminalGroupId = transaction.TerminalGroupId;
		}

		/// <summary>
		/// Certificate variant: requires CertificateId before anything is copied, then sets only
		/// the guest ids, order and terminal group, leaving description, source and campaign
		/// untouched.
		/// </summary>
		public static void FillCommonFields(this CertificateTransactionDto dto, Domain.BO.Transaction.Transaction transaction)
		{
			if (dto == null)
			{
				throw new ArgumentNullException("dto");
			}

			if (transaction == null)
			{
				throw new ArgumentNullException("transaction");
			}

			if (!transaction.CertificateId.HasValue)
			{
				throw new ArgumentNullException("CertificateId");
			}

			dto.MainServerGuestId = transaction.Guest?.MainServerId;
			dto.PosGuestId = transaction.Guest?.Id;
			dto.OrderId = transaction.OrderId;
			dto.TerminalGroupId = transaction.TerminalGroupId;
		}

		public static LightweightTransactionDto ToApiDtoAbstract(this Domain.BO.Transaction.Transaction transaction)
		{
			if (transaction == null)
			{
				throw new ArgumentNullException("transaction");
			}

			// Cases are tried top to bottom and the first match wins, so if one of these domain
			// types derives from another, the derived type must be listed first or the base
			// converter would handle it.
			switch (transaction)
			{
				case WelcomeBonusTransaction transactionWelcomeBonusTransaction:
					return transactionWelcomeBonusTransaction.ToApiDto();
				case ChangeCounterValueTransaction transactionChangeCounterValueTransaction:
					return transactionChangeCounterValueTransaction.ToApiDto();
				case AbortOrderTransaction transactionAbortOrderTransaction:
					return transactionAbortOrderTransaction.ToApiDto();
				case CancelPayFromBalanceTransaction transactionCancelPayFromBalanceTransaction:
					return transactionCancelPayFromBalanceTransaction.ToApiDto();
				case CancelRefillWalletFromOrderTransaction transactionCancelRefillWalletFromOrderTransaction:
					return transactionCancelRefillWalletFromOrderTransaction.ToApiDto();
				case CertificateActivationTransaction transactionCertificateActivationTransaction:
					return transactionCertificateActivationTransaction.ToApiDto();
				case CloseOrderTransaction transactionCloseOrderTransaction:
					return transactionCloseOrderTransaction.ToApiDto();
				case DiscountSumTransaction transactionDiscountSumTransaction:
					return transactionDiscountSumTransaction.ToApiDto();
				// Goes through PayFromWalletTransactionConverter, which may return a certificate
				// payment DTO instead of a wallet payment.
				case PayFromBalanceTransaction transactionPayFromBalanceTransaction:
					return transactionPayFromBalanceTransaction.ToApiDto();
				case RefillWalletFromOrderTransaction transactionRefillWalletFromOrderTransaction:
					return transactionRefillWalletFromOrderTransaction.ToApiDto();
				case RemoveGuestCategoryTransaction transactionRemoveGuestCategoryTransaction:
					return transactionRemoveGuestCategoryTransaction.ToApiDto();
				case ResetOrderTransaction transactionResetOrderTransaction:
					return transactionResetOrderTransaction.ToApiDto();
				case SetGuestCategoryTransaction transactionSetGuestCategoryTransaction:
					return transactionSetGuestCategoryTransaction.ToApiDto();
				// SMS transactions come back as the wallet-notification DTO with SmsOnly set.
				case SendSmsTransaction transactionSendSmsTransaction:
					return transactionSendSmsTransaction.ToApiDto();
				case SendPushTransaction transactionSendPushTransaction:
					return transactionSendPushTransaction.ToApiDto();
				case SendWalletNotificationTransaction transactionSendWalletNotificationTransaction:
					return transactionSendWalletNotificationTransaction.ToApiDto();
				case CouponActivationTransaction transactionCouponActivationTransaction:
					return transactionCouponActivationTransaction.ToApiDto();
				case CouponDeactivationTransaction transactionCouponDeactivationTransaction:
					return transactionCouponDeactivationTransaction.ToApiDto();
				case HoldMoneyTransaction transactionHoldMoneyTransaction:
					return transactionHoldMoneyTransaction.ToApiDto();
				case CancelHoldMoneyTransaction transactionCancelHoldMoneyTransaction:
					return transactionCancelHoldMoneyTransaction.ToApiDto();
			}

			// Reached for any transaction subtype not listed above, so each new transaction type
			// needs its own case.
			throw new ArgumentOutOfRangeException("Unexpected transaction: " + transaction.GetType().Name);
		}
	}
}
