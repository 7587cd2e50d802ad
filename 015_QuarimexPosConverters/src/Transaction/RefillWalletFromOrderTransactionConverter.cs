using System;
using Quarimex.Server.Contracts.Data.Synchronize.Transaction;
using Quarimex.Pos.Converters.Helpers;

namespace Quarimex.Pos.Converters.Transaction
{
	/// <summary> Класс конвертирования транзакций включения в счёт кошелька в объекты уровня БО и обратно </summary>
	/// <remarks> Используется только внутри сборки. Публикует один метод расширения ToApiDto, который конвертирует объект уровня БО в объект транзакции API </remarks>
	public static class RefillWalletFromOrderTransactionConverter
	{
		#region Convert from PosServer Transactions

		/// <summary> Конвертировать объект транзакции включения средств в счёт кошелька бизнес-логики в объект API </summary>
		/// <param name="transaction"> Объект транзакции включения средств в счёт кошелька бизнес-логики </param>
		/// <returns> Возвращает объект транзакции включения средств в счёт кошелька API </returns>
		public static RefillWalletFromOrderTransaction ToApiDto(this Domain.BO.Transaction.RefillWalletFromOrderTransaction transaction)
		{
			// Null input is rejected before Wallet is dereferenced.
			if(transaction == null)
				throw new ArgumentNullException(nameof(transaction));

			// All fields, including SendCustomSms and SendCustomPush, go through the constructor,
			// so nothing is set after the common fields.
			RefillWalletFromOrderTransaction refillWalletFromOrderTransaction = new RefillWalletFromOrderTransaction(transaction.Id, transaction.Wallet.Id, transaction.Sum, transaction.Count, transaction.BalanceBefore, transaction.CreatedOn, transaction.SendCustomSms, transaction.SendCustomPush);

			TransactionConverter.FillCommonFields(refillWalletFromOrderTransaction, transaction);

			return refillWalletFromOrderTransaction;
		}

		#endregion
	}
}
