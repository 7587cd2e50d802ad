using System;
using Quarimex.Server.Contracts.Data.Synchronize.Transaction;
using Quarimex.Pos.Converters.Helpers;

namespace Quarimex.Pos.Converters.Transaction
{
	/// <summary> Класс конвертирования транзакций активации сертификатов в объекты уровня БО и обратно </summary>
	/// <remarks> Используется только внутри сборки. Публикует один метод расширения ToApiDto, который конвертирует объект уровня БО в объект транзакции API </remarks>
	internal static class CertificateActivationTransactionConverter
	{
		/// <summary> Конвертировать объект транзакции активации сертификата бизнес-логики в объект API </summary>
		/// <param name="transaction"> Объект транзакции активации сертификата бизнес-логики </param>
		/// <returns> Возвращает объект транзакции активации сертификата API </returns>
		public static CertificateActivationTransaction ToApiDto(this Domain.BO.Transaction.CertificateActivationTransaction transaction)
		{
			// Null input is rejected before any field is read.
			if(transaction == null)
				throw new ArgumentNullException(nameof(transaction));
			// A missing certificate id is reported as ArgumentNullException named after
			// CertificateId, not as the InvalidOperationException that .Value would throw.
			if(!transaction.CertificateId.HasValue)
				throw new ArgumentNullException(nameof(transaction.CertificateId));

			// CertificateId is known to have a value here because of the check above.
			CertificateActivationTransaction certificateActivationTransaction = new CertificateActivationTransaction(transaction.Id, transaction.CreatedOn, transaction.CertificateId.Value);

			// Common fields are copied last, after the type-specific constructor values.
			TransactionConverter.FillCommonFields(certificateActivationTransaction, transaction);

			return certificateActivationTransaction;
		}
	}
}
