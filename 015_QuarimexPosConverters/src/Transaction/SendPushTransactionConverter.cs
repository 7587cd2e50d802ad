using System;
using Quarimex.Server.Contracts.Data.Synchronize.Transaction;
using Quarimex.Pos.Converters.Helpers;

namespace Quarimex.Pos.Converters.Transaction
{
	/// <summary> Класс конвертирования транзакций отправки пуша в объекты уровня БО и обратно </summary>
	/// <remarks> Используется только внутри сборки. Публикует один метод расширения ToApiDto, который конвертирует объект уровня БО в объект транзакции API </remarks>
	public static class SendPushTransactionConverter
	{
		/// <summary> Конвертировать объект транзакции отправки пуша бизнес-логики в объект API </summary>
		/// <param name="transaction"> Объект транзакции отправки пуша бизнес-логики </param>
		/// <returns> Возвращает объект транзакции отправки пуша API </returns>
		public static SendPushTransaction ToApiDto(this Domain.BO.Transaction.SendPushTransaction transaction)
		{
			// Null input is rejected up front; a missing Guest is allowed below.
			if(transaction == null)
				throw new ArgumentNullException(nameof(transaction));

			// Guest is read with ?. so a push without a guest still converts, with both guest ids
			// passed as null; SubscriptionId is passed alongside.
			SendPushTransaction sendPushTransaction = new SendPushTransaction(transaction.Id, transaction.Guest?.MainServerId, transaction.Guest?.Id, transaction.SubscriptionId, transaction.PushText, transaction.PushDieTime, transaction.CreatedOn);

			TransactionConverter.FillCommonFields(sendPushTransaction, transaction);

			return sendPushTransaction;
		}
	}
}
