using System;
using Quarimex.Server.Contracts.Data.Synchronize.Transaction;
using Quarimex.Pos.Converters.Helpers;

namespace Quarimex.Pos.Converters.Transaction
{
	/// <summary> Класс конвертирования транзакций установки категории гостя в объекты уровня БО и обратно </summary>
	/// <remarks> Используется только внутри сборки. Публикует один метод расширения ToApiDto, который конвертирует объект уровня БО в объект транзакции API </remarks>
	public static class SetGuestCategoryTransactionConverter
	{
		/// <summary> Конвертировать объект транзакции установки категории гостя бизнес-логики в объект API </summary>
		/// <param name="transaction"> Объект транзакции установки категории гостя уровня бизнес-логики </param>
		/// <returns> Возвращает объект транзакции установки категории гостя API </returns>
		public static SetGuestCategoryTransaction ToApiDto(this Domain.BO.Transaction.SetGuestCategoryTransaction transaction)
		{
			// Null input is rejected up front.
			if(transaction == null)
				throw new ArgumentNullException(nameof(transaction));

			// GuestCategoryId and ActionId are passed as recorded, without checks; ActionId goes
			// last, after CreatedOn.
			SetGuestCategoryTransaction setGuestCategoryTransaction = new SetGuestCategoryTransaction(transaction.Id, transaction.GuestCategoryId, transaction.CreatedOn, transaction.ActionId);

			TransactionConverter.FillCommonFields(setGuestCategoryTransaction, transaction);

			return setGuestCategoryTransaction;
		}
	}
}
