/*
 * Converts a pay-from-balance domain transaction into one of two contract DTOs, chosen by the
 * program type of its wallet. Certificate programs produce a certificate payment keyed by
 * certificate id and program id. Every other program type produces a wallet payment keyed by
 * wallet id that carries SMS and push settings. Both branches end with FillCommonFields.
 */
using System;
using Quarimex.Pos.Domain.BO.Transaction;
using Quarimex.Server.Contracts.Data.Synchronize.Transaction;
using jalneLio.Common.Enums;
using PayFromCertificateTransactionDto = Quarimex.Server.Contracts.Data.Synchronize.Transaction.PayFromCertificateTransaction;
using PayFromWalletTransactionDto = Quarimex.Server.Contracts.Data.Synchronize.Transaction.PayFromWalletTransaction;

namespace Quarimex.Pos.Converters.Transaction
{
	public static class PayFromWalletTransactionConverter
	{
		public static LightweightTransaction ToApiDto(this PayFromBalanceTransaction transaction)
		{
			if (transaction == null)
			{
				throw new ArgumentNullException("transaction");
			}

			// Wallet and its Program are dereferenced directly, so both must be set; a certificate
			// program with no certificate id is rejected with ArgumentNullException.
			if (transaction.Wallet.Program.ProgramType == ProgramType.Certificate)
			{
				if (!transaction.CertificateId.HasValue)
				{
					throw new ArgumentNullException("CertificateId");
				}

				var dto = new PayFromCertificateTransactionDto(
					transaction.Id,
					transaction.CertificateId.Value,
					transaction.Sum,
					transaction.BalanceBefore,
					transaction.CreatedOn,
					transaction.Wallet.Program.Id);
				dto.FillCommonFields(transaction);
				return dto;
			}
			else
			{
				// Here the constructor receives the notification type already combined with the
				// custom-SMS flag.
				var dto = new PayFromWalletTransactionDto(
					transaction.Id,
					transaction.Wallet.Id,
					transaction.Sum,
					transaction.BalanceBefore,
					transaction.CreatedOn,
					transaction.WalletNotificationType.EvalWithSendCustomSms(transaction.SendCustomSms),
					transaction.SmsText,
					transaction.SendCustomPush,
					transaction.PushText,
					transaction.PushEndpointId,
					transaction.TerminalGroupId);
				dto.FillCommonFields(transaction);
				dto.Count = transaction.Count;
				dto.ExternalTransactionId = transaction.ExternalTransactionId;
				// Sets the notification type, evaluated with the custom-SMS flag, after construction.
				dto.WalletNotificationType = transaction.WalletNotificationType.EvalWithSendCustomSms(transaction.SendCustomSms);
				return dto;
			}
		}
	}
}
