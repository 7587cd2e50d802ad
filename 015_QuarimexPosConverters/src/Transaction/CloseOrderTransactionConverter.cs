using System;
using Quarimex.Server.Contracts.Data.Synchronize.Transaction;
using Quarimex.Pos.Converters.Helpers;

namespace Quarimex.Pos.Converters.Transaction
{
	/// <summary> Класс конвертирования транзакций закрытия заказа в объекты уровня БО и обратно </summary>
	/// <remarks> Используется только внутри сборки. Публикует один метод расширения ToApiDto, который конвертирует объект уровня БО в объект транзакции API </remarks>
	public static class CloseOrderTransactionConverter
	{
		#region Convert from PosServer Transactions

		/// <summary> Конвертировать объект транзакции закрытия заказа бизнес-логики в объект API </summary>
		/// <param name="transaction"> Объект транзакции закрытия заказа бизнес-логики </param>
		/// <returns> Возвращает объект транзакции закрытия заказа API </returns>
		public static CloseOrderTransaction ToApiDto(this Domain.BO.Transaction.CloseOrderTransaction transaction)
		{
			// Null input is rejected before OrderId is read.
			if(transaction == null)
				throw new ArgumentNullException(nameof(transaction));

			// OrderId.Value throws InvalidOperationException when empty, so closing requires an
			// order id. Sum is the last constructor argument.
			CloseOrderTransaction closeOrderTransaction = new CloseOrderTransaction(transaction.Id, transaction.OrderId.Value, transaction.CreatedOn, transaction.Sum);

			TransactionConverter.FillCommonFields(closeOrderTransaction, transaction);

			return closeOrderTransaction;
		}

		#endregion
	}
}
