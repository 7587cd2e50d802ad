using System;
using Quarimex.Server.Contracts.Data.Synchronize.Transaction;
using Quarimex.Pos.Converters.Helpers;

namespace Quarimex.Pos.Converters.Transaction
{
	/// <summary> Класс конвертирования транзакций деактивации купонов в объекты уровня БО и обратно </summary>
	/// <remarks> Используется только внутри сборки. Публикует один метод расширения ToApiDto, который конвертирует объект уровня БО в объект транзакции API </remarks>
	internal static class CouponDeactivationTransactionConverter
	{
		/// <summary> Конвертировать объект транзакции деактивации купона бизнес-логики в объект API </summary>
		/// <param name="transaction"> Объект транзакции деактивации купона бизнес-логики </param>
		/// <returns> Возвращает объект транзакции деактивации купона API </returns>
		public static CouponDeactivationTransaction ToApiDto(this Domain.BO.Transaction.CouponDeactivationTransaction transaction)
		{
			// A null transaction fails here with ArgumentNullException rather than later with a
			// NullReferenceException inside the constructor call.
			if(transaction == null)
				throw new ArgumentNullException(nameof(transaction));

			// OrderId.Value throws InvalidOperationException when the order id is empty, so a
			// coupon deactivation must belong to an order. A missing Coupon fails with
			// NullReferenceException.
			CouponDeactivationTransaction couponDeactivationTransaction = new CouponDeactivationTransaction(transaction.Id, transaction.OrderId.Value, transaction.Coupon.Id, transaction.CreatedOn);

			// Common fields are filled after construction, so the constructor arguments are the
			// only values set before it.
			TransactionConverter.FillCommonFields(couponDeactivationTransaction, transaction);

			return couponDeactivationTransaction;
		}
	}
}
