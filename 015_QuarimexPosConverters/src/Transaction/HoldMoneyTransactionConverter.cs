using System;
using Quarimex.Server.Contracts.Data.Synchronize.Transaction;
using Quarimex.Pos.Converters.Helpers;

namespace Quarimex.Pos.Converters.Transaction
{
	/// <summary> Класс конвертирования транзакций списания с кошелька в объекты уровня БО и обратно </summary>
	/// <remarks> Используется только внутри сборки. Публикует один метод расширения ToApiDto, который конвертирует объект уровня БО в объект транзакции API </remarks>
	internal static class HoldMoneyTransactionConverter
	{
		#region Convert from PosServer Transactions

		/// <summary> Конвертировать объект транзакции списания с кошелька бизнес-логики в объект API </summary>
		/// <param name="transaction"> Объект транзакции списания с кошелька бизнес-логики </param>
		/// <returns> Возвращает объект транзакции списания с кошелька API </returns>
		public static LightweightTransaction ToApiDto(this Domain.BO.Transaction.HoldMoneyTransaction transaction)
		{
			// Null input is rejected before Wallet is dereferenced.
			if(transaction == null)
				throw new ArgumentNullException(nameof(transaction));

			// The result is typed as LightweightTransaction, so callers see only the base type. A
			// missing Wallet fails here with NullReferenceException.
			HoldMoneyTransaction holdMoneyTransaction = new HoldMoneyTransaction(transaction.Id, transaction.Wallet.Id, transaction.Sum, transaction.CreatedOn);

			TransactionConverter.FillCommonFields(holdMoneyTransaction, transaction);

			// Count, ExternalTransactionId and SendCustomSms are not constructor arguments and are
			// copied after the common fields.
			holdMoneyTransaction.Count = transaction.Count;
			holdMoneyTransaction.ExternalTransactionId = transaction.ExternalTransactionId;
			holdMoneyTransaction.SendCustomSms = transaction.SendCustomSms;

			return holdMoneyTransaction;
		}

		#endregion
	}
}
