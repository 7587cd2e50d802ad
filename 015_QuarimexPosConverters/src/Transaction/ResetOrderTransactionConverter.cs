using System;
using Quarimex.Server.Contracts.Data.Synchronize.Transaction;
using Quarimex.Pos.Converters.Helpers;

namespace Quarimex.Pos.Converters.Transaction
{
	/// <summary> Класс конвертирования транзакций сброса списания бонусов заказа в объекты уровня БО и обратно </summary>
	/// <remarks> Используется только внутри сборки. Публикует один метод расширения ToApiDto, который конвертирует объект уровня БО в объект транзакции API </remarks>
	public static class ResetOrderTransactionConverter
	{
		#region Convert from PosServer Transactions

		/// <summary> Конвертировать объект транзакции сброса списания бонусов заказа бизнес-логики в объект API </summary>
		/// <param name="transaction"> Объект транзакции сброса списания бонусов заказа бизнес-логики </param>
		/// <returns> Возвращает объект транзакции сброса списания бонусов заказа API </returns>
		public static ResetOrderTransaction ToApiDto(this Domain.BO.Transaction.ResetOrderTransaction transaction)
		{
			// Null input is rejected before OrderId is read.
			if(transaction == null)
				throw new ArgumentNullException(nameof(transaction));

			// OrderId.Value throws InvalidOperationException when empty, so a reset must reference
			// an order. No sum is sent.
			ResetOrderTransaction resetOrderTransaction = new ResetOrderTransaction(transaction.Id, transaction.OrderId.Value, transaction.CreatedOn);

			TransactionConverter.FillCommonFields(resetOrderTransaction, transaction);

			return resetOrderTransaction;
		}

		#endregion
	}
}
