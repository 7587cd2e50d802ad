using System;
using Quarimex.Server.Contracts.Data.Synchronize.Transaction;
using Quarimex.Pos.Converters.Helpers;

namespace Quarimex.Pos.Converters.Transaction
{
	/// <summary> Класс конвертирования транзакций удаления категории гостя в объекты уровня БО и обратно </summary>
	/// <remarks> Используется только внутри сборки. Публикует один метод расширения ToApiDto, который конвертирует объект уровня БО в объект транзакции API </remarks>
	public static class RemoveGuestCategoryTransactionConverter
	{
		/// <summary> Конвертировать объект транзакции удаления категории гостя бизнес-логики в объект API </summary>
		/// <param name="transaction"> Объект транзакции удаления категории гостя уровня бизнес-логики </param>
		/// <returns> Возвращает объект транзакции удаления категории гостя API </returns>
		public static RemoveGuestCategoryTransaction ToApiDto(this Domain.BO.Transaction.RemoveGuestCategoryTransaction transaction)
		{
			// Null input is rejected up front.
			if(transaction == null)
				throw new ArgumentNullException(nameof(transaction));

			// Unlike setting a category, removal sends no ActionId, only the category id and
			// creation time.
			RemoveGuestCategoryTransaction removeGuestCategoryTransaction = new RemoveGuestCategoryTransaction(transaction.Id, transaction.GuestCategoryId, transaction.CreatedOn);

			TransactionConverter.FillCommonFields(removeGuestCategoryTransaction, transaction);

			return removeGuestCategoryTransaction;
		}
	}
}
