using System;
using Quarimex.Server.Contracts.Data.Synchronize.Transaction;
using Quarimex.Pos.Converters.Helpers;

namespace Quarimex.Pos.Converters.Transaction
{
	/// <summary> Класс конвертирования транзакций начисления приветственного бонуса в объекты уровня БО и обратно </summary>
	/// <remarks> Используется только внутри сборки. Публикует один метод расширения ToApiDto, который конвертирует объект уровня БО в объект транзакции API </remarks>
	public static class WelcomeBonusTransactionConverter
	{
		#region Convert from PosServer Transactions

		/// <summary> Конвертировать объект транзакции начисления приветственного бонуса бизнес-логики в объект API </summary>
		/// <param name="transaction"> Объект транзакции начисления приветственного бонуса бизнес-логики </param>
		/// <returns> Возвращает объект транзакции начисления приветственного бонуса API </returns>
		public static WelcomeBonusTransaction ToApiDto(this Domain.BO.Transaction.WelcomeBonusTransaction transaction)
		{
			// Null input is rejected before Wallet is dereferenced.
			if(transaction == null)
				throw new ArgumentNullException(nameof(transaction));

			// BalanceBefore is passed as recorded on the transaction and is not recomputed from
			// Sum.
			WelcomeBonusTransaction welcomeBonusTransaction = new WelcomeBonusTransaction(transaction.Id, transaction.Wallet.Id, transaction.Sum, transaction.BalanceBefore, transaction.CreatedOn);

			TransactionConverter.FillCommonFields(welcomeBonusTransaction, transaction);

			// SendCustomSms is not a constructor argument and is set after the common fields.
			welcomeBonusTransaction.SendCustomSms = transaction.SendCustomSms;

			return welcomeBonusTransaction;
		}

		#endregion
	}
}
