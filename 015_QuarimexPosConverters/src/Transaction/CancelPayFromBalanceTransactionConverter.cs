using System;
using Quarimex.Server.Contracts.Data.Synchronize.Transaction;
using Quarimex.Pos.Converters.Helpers;

namespace Quarimex.Pos.Converters.Transaction
{
	/// <summary> Класс конвертирования транзакций отмены списания с кошелька в объекты уровня БО и обратно </summary>
	/// <remarks> Используется только внутри сборки. Публикует один метод расширения ToApiDto, который конвертирует объект уровня БО в объект транзакции API </remarks>
	public static class CancelPayFromBalanceTransactionConverter
	{
		#region Convert from PosServer Transactions

		/// <summary> Конвертировать объект транзакции отмены списания с кошелька бизнес-логики в объект API </summary>
		/// <param name="transaction"> Объект транзакции отмены списания с кошелька бизнес-логики </param>
		/// <returns> Возвращает объект транзакции отмены списания с кошелька API </returns>
		public static LightweightTransaction ToApiDto(this Domain.BO.Transaction.CancelPayFromBalanceTransaction transaction)
		{
			// Null input is rejected before the choice of result type.
			if(transaction == null)
				throw new ArgumentNullException(nameof(transaction));

			// The presence of CertificateId alone picks the result type: with it the cancel
			// becomes a certificate cancel, without it a wallet cancel. Both are returned as
			// LightweightTransaction.
			return transaction.CertificateId.HasValue ? ToCancelPayFromCertificateApiDto(transaction) : ToCancelPayFromWalletApiDto(transaction);
		}

		/// <summary> Конвертировать объект транзакции отмены списания с кошелька с типом оплаты "Кошелек" бизнес-логики в объект API </summary>
		/// <param name="transaction"> Объект транзакции отмены списания с кошелька бизнес-логики </param>
		/// <returns> Возвращает объект транзакции отмены списания с кошелька с типом оплаты "Кошелек" API </returns>
		private static CancelPayFromWalletTransaction ToCancelPayFromWalletApiDto(Domain.BO.Transaction.CancelPayFromBalanceTransaction transaction)
		{
			// Repeated check, since this private method may be called by other code in the class.
			if(transaction == null)
				throw new ArgumentNullException(nameof(transaction));

			// ParentTransactionId links the cancel to the payment it reverses. Wallet must be set
			// or this throws NullReferenceException.
			CancelPayFromWalletTransaction cancelPayFromWalletTransaction = new CancelPayFromWalletTransaction(transaction.Id, transaction.ParentTransactionId, transaction.Wallet.Id, transaction.Sum, transaction.BalanceBefore, transaction.CreatedOn);

			TransactionConverter.FillCommonFields(cancelPayFromWalletTransaction, transaction);

			// Count is only copied for the wallet variant; the certificate variant does not carry
			// it.
			cancelPayFromWalletTransaction.Count = transaction.Count;

			return cancelPayFromWalletTransaction;
		}

		/// <summary> Конвертировать объект транзакции отмены списания с кошелька с типом оплаты "Сертификат" бизнес-логики в объект API </summary>
		/// <param name="transaction"> Объект транзакции отмены списания с кошелька бизнес-логики </param>
		/// <returns> Возвращает объект транзакции отмены списания с кошелька с типом оплаты "Сертификат" API </returns>
		private static CancelPayFromCertificateTransaction ToCancelPayFromCertificateApiDto(Domain.BO.Transaction.CancelPayFromBalanceTransaction transaction)
		{
			// Repeated null check for direct calls within the class.
			if(transaction == null)
				throw new ArgumentNullException(nameof(transaction));
			// Guards the .Value read below; on the path from ToApiDto this always passes because
			// the dispatch already checked HasValue.
			if(!transaction.CertificateId.HasValue)
				throw new ArgumentNullException(nameof(transaction.CertificateId));

			// The certificate variant still reads Wallet.Program.Id, so Wallet and its Program
			// must be set even though the money is tied to a certificate.
			CancelPayFromCertificateTransaction cancelPayFromWalletTransaction = new CancelPayFromCertificateTransaction(transaction.Id, transaction.ParentTransactionId, transaction.CertificateId.Value, transaction.Sum, transaction.BalanceBefore, transaction.CreatedOn, transaction.Wallet.Program.Id);

			TransactionConverter.FillCommonFields(cancelPayFromWalletTransaction, transaction);

			return cancelPayFromWalletTransaction;
		}

		#endregion
	}
}
