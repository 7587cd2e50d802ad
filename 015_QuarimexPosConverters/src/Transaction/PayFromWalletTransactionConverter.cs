using System;
using Quarimex.Server.Contracts.Data.Synchronize.Transaction;
using Quarimex.Pos.Converters.Helpers;

namespace Quarimex.Pos.Converters.Transaction
{
	/// <summary> Класс конвертирования транзакций списания с кошелька в объекты уровня БО и обратно </summary>
	/// <remarks> Используется только внутри сборки. Публикует один метод расширения ToApiDto, который конвертирует объект уровня БО в объект транзакции API </remarks>
	public static class PayFromWalletTransactionConverter
	{
		#region Convert from PosServer Transactions

		/// <summary> Конвертировать объект транзакции списания с кошелька бизнес-логики в объект API </summary>
		/// <param name="transaction"> Объект транзакции списания с кошелька бизнес-логики </param>
		/// <returns> Возвращает объект транзакции списания с кошелька API </returns>
		public static LightweightTransaction ToApiDto(this Domain.BO.Transaction.PayFromBalanceTransaction transaction)
		{
			// Null input is rejected before Wallet.Program is dereferenced.
			if(transaction == null)
				throw new ArgumentNullException(nameof(transaction));

			// The program type of the wallet, not the presence of CertificateId, picks the result
			// type; this differs from the cancel converter, which branches on CertificateId.
			if(transaction.Wallet.Program.ProgramType == Domain.BO.ProgramType.Certificates)
			{
				// A certificate program payment without a certificate id is rejected as
				// ArgumentNullException instead of failing on .Value.
				if(!transaction.CertificateId.HasValue)
					throw new ArgumentNullException(nameof(transaction.CertificateId));

				// The certificate variant sends the program id instead of the wallet id.
				PayFromCertificateTransaction payFromCertificateTransaction = new PayFromCertificateTransaction(transaction.Id, transaction.CertificateId.Value, transaction.Sum, transaction.BalanceBefore, transaction.CreatedOn, transaction.Wallet.Program.Id);

				TransactionConverter.FillCommonFields(payFromCertificateTransaction, transaction);

				return payFromCertificateTransaction;
			}
			else
			{
				PayFromWalletTransaction payFromWalletTransaction = new PayFromWalletTransaction(transaction.Id, transaction.Wallet.Id, transaction.Sum, transaction.BalanceBefore, transaction.CreatedOn);

				TransactionConverter.FillCommonFields(payFromWalletTransaction, transaction);

				// Count, ExternalTransactionId and SendCustomSms are only copied in the wallet
				// branch; the certificate branch does not send them.
				payFromWalletTransaction.Count = transaction.Count;
				payFromWalletTransaction.ExternalTransactionId = transaction.ExternalTransactionId;
				payFromWalletTransaction.SendCustomSms = transaction.SendCustomSms;

				return payFromWalletTransaction;
			}
		}

		#endregion
	}
}
