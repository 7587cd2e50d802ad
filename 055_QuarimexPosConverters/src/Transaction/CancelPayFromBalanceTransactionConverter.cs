/*
 * Turns a domain cancel-pay-from-balance transaction into one of two server DTOs, returned as
 * LightweightTransaction. The certificate id chooses the path: without one it becomes a wallet
 * cancellation, and with one it becomes a certificate cancellation. Each path fills the common
 * transaction fields after construction.
 */
using System;
using Quarimex.Pos.Domain.BO.Transaction;
using Quarimex.Server.Contracts.Data.Synchronize.Transaction;

namespace Quarimex.Pos.Converters.Transaction
{
	public static class CancelPayFromBalanceTransactionConverter
	{
		public static LightweightTransaction ToApiDto(this CancelPayFromBalanceTransaction transaction)
		{
			if (transaction == null)
			{
				throw new ArgumentNullException(nameof(transaction));
			}
			// A transaction without a certificate id always takes the wallet path, so the
			// certificate method's own missing-id check matters only when that method is called
			// directly.
			if (!transaction.CertificateId.HasValue)
			{
				return transaction.ToCancelPayFromWalletApiDto();
			}
			return transaction.ToCancelPayFromCertificateApiDto();
		}

		private static CancelPayFromWalletTransaction ToCancelPayFromWalletApiDto(this CancelPayFromBalanceTransaction transaction)
		{
			if (transaction == null)
			{
				throw new ArgumentNullException(nameof(transaction));
			}
			// The wallet variant passes the wallet id and terminal group, and it also copies Count
			// after the common fields are filled.
			var result = new CancelPayFromWalletTransaction(transaction.Id, transaction.ParentTransactionId, transaction.Wallet.Id,
				transaction.Sum, transaction.BalanceBefore, transaction.CreatedOn, transaction.TerminalGroupId);
			TransactionConverter.FillCommonFields(result, transaction);
			result.Count = transaction.Count;
			return result;
		}

		private static CancelPayFromCertificateTransaction ToCancelPayFromCertificateApiDto(this CancelPayFromBalanceTransaction transaction)
		{
			if (transaction == null)
			{
				throw new ArgumentNullException(nameof(transaction));
			}
			// The certificate DTO needs a concrete certificate id, so a missing one throws
			// ArgumentNullException named after CertificateId.
			if (!transaction.CertificateId.HasValue)
			{
				throw new ArgumentNullException(nameof(transaction.CertificateId));
			}
			// Here the wallet's program id takes the place of the wallet id and terminal group,
			// and Count is not copied, so Wallet and Wallet.Program must both be set.
			var result = new CancelPayFromCertificateTransaction(
				transaction.Id, transaction.ParentTransactionId, transaction.CertificateId.Value, transaction.Sum,
				transaction.BalanceBefore, transaction.CreatedOn, transaction.Wallet.Program.Id);
			TransactionConverter.FillCommonFields(result, transaction);
			return result;
		}
	}
}
