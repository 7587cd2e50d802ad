/*
 * Turns a domain coupon deactivation transaction into its server DTO, built the same way as
 * activation from the order id through .Value, coupon id, creation time and terminal group. A null
 * transaction throws.
 */
using System;
using Quarimex.Pos.Domain.BO.Transaction;
using CouponDeactivationTransactionDto = Quarimex.Server.Contracts.Data.Synchronize.Transaction.CouponDeactivationTransaction;

namespace Quarimex.Pos.Converters.Transaction
{
	internal static class CouponDeactivationTransactionConverter
	{
		public static CouponDeactivationTransactionDto ToApiDto(this CouponDeactivationTransaction transaction)
		{
			if (transaction == null)
			{
				throw new ArgumentNullException(nameof(transaction));
			}
			var result = new CouponDeactivationTransactionDto(transaction.Id, transaction.OrderId.Value, transaction.Coupon.Id,
				transaction.CreatedOn, transaction.TerminalGroupId);
			TransactionConverter.FillCommonFields(result, transaction);
			return result;
		}
	}
}
