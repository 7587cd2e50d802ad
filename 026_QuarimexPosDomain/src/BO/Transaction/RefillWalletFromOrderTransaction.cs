/*
 * Wallet refill tied to an order, recording the sum, an optional count and the balance before the
 * operation.
 */
using Quarimex.Pos.Domain.BO.Wallet;
using System;

namespace Quarimex.Pos.Domain.BO.Transaction
{
	public class RefillWalletFromOrderTransaction : MoneyWalletTransaction, IProductMoneyWalletTransaction
	{
		protected RefillWalletFromOrderTransaction() { }

		public RefillWalletFromOrderTransaction(
			Guest guest,
			Guid orderId,
			DateTimeOffset createdOn,
			decimal sum,
			int? count,
			decimal? balanceBefore,
			Wallet.Wallet wallet)
			: base(guest, orderId, createdOn, sum, balanceBefore, wallet)
		{
			// Count is optional and is the only field this class adds to MoneyWalletTransaction.
			Count = count;
		}

		/// <summary>
		/// Возвращает или задает количество.
		/// </summary>
		public virtual int? Count { get; set; }
	}
}
