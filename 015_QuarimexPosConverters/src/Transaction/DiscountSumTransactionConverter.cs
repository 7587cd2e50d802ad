using System;
using Quarimex.Server.Contracts.Data.Synchronize.Transaction;
using Quarimex.Pos.Converters.Helpers;

namespace Quarimex.Pos.Converters.Transaction
{
	/// <summary> Класс конвертирования транзакций скидки суммой в объекты уровня БО и обратно </summary>
	/// <remarks> Используется только внутри сборки. Публикует один метод расширения ToApiDto, который конвертирует объект уровня БО в объект транзакции API </remarks>
	public static class DiscountSumTransactionConverter
	{
		#region Convert from PosServer Transactions

		/// <summary> Конвертировать объект транзакции предоставления скидки суммой бизнес-логики в объект API </summary>
		/// <param name="transaction"> Объект транзакции предоставления скидки суммой бизнес-логики </param>
		/// <returns> Возвращает объект транзакции предоставления скидки суммой API </returns>
		public static DiscountSumTransaction ToApiDto(this Domain.BO.Transaction.DiscountSumTransaction transaction)
		{
			// Null input is rejected before any field is read.
			if(transaction == null)
				throw new ArgumentNullException(nameof(transaction));

			// No wallet or order is sent, only the sum, time and ActionId.
			DiscountSumTransaction discountSumTransaction = new DiscountSumTransaction(transaction.Id, transaction.Sum, transaction.CreatedOn, transaction.ActionId);

			TransactionConverter.FillCommonFields(discountSumTransaction, transaction);

			// MarketingCampaignId is not a constructor argument and is set after the common
			// fields.
			discountSumTransaction.MarketingCampaignId = transaction.MarketingCampaignId;

			return discountSumTransaction;
		}

		#endregion
	}
}
