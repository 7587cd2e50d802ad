using System;
using Quarimex.Server.Contracts.Data.Synchronize.Transaction;
using Quarimex.Pos.Converters.Helpers;

namespace Quarimex.Pos.Converters.Transaction
{
	/// <summary> Класс конвертирования транзакций активации купонов в объекты уровня БО и обратно </summary>
	/// <remarks> Используется только внутри сборки. Публикует один метод расширения ToApiDto, который конвертирует объект уровня БО в объект транзакции API </remarks>
	internal static class CouponActivationTransactionConverter
	{
		/// <summary> Конвертировать объект транзакции активации купона бизнес-логики в объект API </summary>
		/// <param name="transaction"> Объект транзакции активации купона бизнес-логики </param>
		/// <returns> Возвращает объект транзакции активации купона API </returns>
		public static CouponActivationTransaction ToApiDto(this Domain.BO.Transaction.CouponActivationTransaction transaction)
		{
			// Null input is rejected before OrderId and Coupon are read.
			if(transaction == null)
				throw new ArgumentNullException(nameof(transaction));

			// OrderId.Value throws InvalidOperationException when empty, so a coupon activation
			// must carry an order id; Coupon must also be set.
			CouponActivationTransaction couponActivationTransaction = new CouponActivationTransaction(transaction.Id, transaction.OrderId.Value, transaction.Coupon.Id, transaction.CreatedOn);

			TransactionConverter.FillCommonFields(couponActivationTransaction, transaction);

			return couponActivationTransaction;
		}
	}
}
