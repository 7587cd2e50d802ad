using System;
using Quarimex.Server.Contracts.Data.Synchronize.Transaction;
using Quarimex.Pos.Converters.Helpers;

namespace Quarimex.Pos.Converters.Transaction
{
	/// <summary> Класс конвертирования транзакций аннулирования заказа в объекты уровня БО и обратно </summary>
	/// <remarks> Используется только внутри сборки. Публикует один метод расширения ToApiDto, который конвертирует объект уровня БО в объект транзакции API </remarks>
	public static class AbortOrderTransactionConverter
	{
		#region Convert from PosServer Transactions

		/// <summary> Конвертировать объект транзакции отмены заказа бизнес-логики в объект API </summary>
		/// <param name="transaction"> Объект транзакции отмены заказа бизнес-логики </param>
		/// <returns> Возвращает объект транзакции отмены заказа API </returns>
		public static AbortOrderTransaction ToApiDto(this Domain.BO.Transaction.AbortOrderTransaction transaction)
		{
			// Null input is rejected before OrderId is read.
			if(transaction == null)
				throw new ArgumentNullException(nameof(transaction));

			// OrderId.Value throws InvalidOperationException when empty, so an abort must
			// reference an order. Sum is passed as the last argument, after CreatedOn.
			AbortOrderTransaction abortOrderTransaction = new AbortOrderTransaction(transaction.Id, transaction.OrderId.Value, transaction.CreatedOn, transaction.Sum);

			TransactionConverter.FillCommonFields(abortOrderTransaction, transaction);

			return abortOrderTransaction;
		}

		#endregion
	}
}
