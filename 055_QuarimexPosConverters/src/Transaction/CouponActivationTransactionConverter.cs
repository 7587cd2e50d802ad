/*
 * Turns a domain coupon activation transaction into its server DTO. It passes the order id through
 * .Value, the coupon's id, the creation time and the terminal group, then fills the common fields.
 */
using System;
using Quarimex.Pos.Domain.BO.Transaction;
using CouponActivationTransactionDto = Quarimex.Server.Contracts.Data.Synchronize.Transaction.CouponActivationTransaction;

namespace Quarimex.Pos.Converters.Transaction
{
	internal static class CouponActivationTransactionConverter
	{
		public static CouponActivationTransactionDto ToApiDto(this CouponActivationTransaction transaction)
		{
			if (transaction == null)
			{
				throw new ArgumentNullException(nameof(transaction));
			}
			var result = new CouponActivationTransactionDto(transaction.Id, transaction.OrderId.Value, transaction.Coupon.Id, transaction.CreatedOn,
				transaction.TerminalGroupId);
			TransactionConverter.FillCommonFields(result, transaction);
			return result;
		}
	}
}
