using System;
using Quarimex.Server.Contracts.Data.Synchronize.Transaction;
using Quarimex.Pos.Converters.Helpers;

namespace Quarimex.Pos.Converters.Transaction
{
	/// <summary> Класс конвертирования транзакций отправки смс в объекты уровня БО и обратно </summary>
	/// <remarks> Используется только внутри сборки. Публикует один метод расширения ToApiDto, который конвертирует объект уровня БО в объект транзакции API </remarks>
	public static class SendSmsTransactionConverter
	{
		/// <summary> Конвертировать объект транзакции отправки смс бизнес-логики в объект API </summary>
		/// <param name="transaction"> Объект транзакции отправки смс бизнес-логики </param>
		/// <returns> Возвращает объект транзакции отправки смс API </returns>
		public static SendSmsTransaction ToApiDto(this Domain.BO.Transaction.SendSmsTransaction transaction)
		{
			// Null input is rejected up front.
			if(transaction == null)
				throw new ArgumentNullException(nameof(transaction));

			// Unlike the push converter, Guest is dereferenced directly, so an SMS transaction
			// without a guest fails with NullReferenceException.
			SendSmsTransaction sendSmsTransaction = new SendSmsTransaction(transaction.Id, transaction.Guest.MainServerId, transaction.Guest.Id, transaction.SmsText, transaction.SmsDieTime, transaction.CreatedOn);

			TransactionConverter.FillCommonFields(sendSmsTransaction, transaction);

			return sendSmsTransaction;
		}
	}
}
