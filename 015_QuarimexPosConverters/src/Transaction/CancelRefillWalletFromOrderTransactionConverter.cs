using System;
using Quarimex.Server.Contracts.Data.Synchronize.Transaction;
using Quarimex.Pos.Converters.Helpers;

namespace Quarimex.Pos.Converters.Transaction
{
	/// <summary> Класс конвертирования транзакций отмены включения в счёт кошелька в объекты уровня БО и обратно </summary>
	/// <remarks> Используется только внутри сборки. Публикует один метод расширения ToApiDto, который конвертирует объект уровня БО в объект транзакции API </remarks>
	public static class CancelRefillWalletFromOrderTransactionConverter
	{
		#region Convert from PosServer Transactions

		/// <summary> Конвертировать объект транзакции отмены включения средств в счёт кошелька бизнес-логики в объект API </summary>
		/// <param name="transaction"> Объект транзакции отмены включения средств в счёт кошелька бизнес-логики </param>
		/// <returns> Возвращает объект транзакции отмены включения средств в счёт кошелька API </returns>
		public static CancelRefillWalletFromOrderTransaction ToApiDto(this Domain.BO.Transaction.CancelRefillWalletFromOrderTransaction transaction)
		{
			// Null input is rejected before Wallet is dereferenced.
			if(transaction == null)
				throw new ArgumentNullException(nameof(transaction));

			// Here Count is a constructor argument, placed between Sum and BalanceBefore, unlike
			// the pay cancel where it is set afterwards. ParentTransactionId links to the refill
			// being cancelled.
			CancelRefillWalletFromOrderTransaction cancelPayFromWalletTransaction = new CancelRefillWalletFromOrderTransaction(transaction.Id, transaction.ParentTransactionId, transaction.Wallet.Id, transaction.Sum, transaction.Count, transaction.BalanceBefore, transaction.CreatedOn);

			TransactionConverter.FillCommonFields(cancelPayFromWalletTransaction, transaction);

			return cancelPayFromWalletTransaction;
		}

		#endregion
	}
}
