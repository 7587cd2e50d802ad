using Quarimex.Pos.Domain.BO.Wallet;
using System;

namespace Quarimex.Pos.Domain.BO.Transaction
{
	/// <summary>
	/// Confirmed balance payment. Count is set only for product wallets.
	/// </summary>
	public class PayFromBalanceTransaction : MoneyWalletTransaction, IWithExternalIdTransaction, IProductMoneyWalletTransaction, IPayFromBalanceTransaction
	{
		protected PayFromBalanceTransaction() { }

		public PayFromBalanceTransaction(
			Guest guest,
			Guid orderId,
			DateTimeOffset createdOn,
			Wallet.Wallet wallet,
			decimal sum,
			decimal? balanceBefore) : base(guest, orderId, createdOn, sum, balanceBefore, wallet) { }

		/// <summary>
		/// Возвращает или задает идентификатор внешней транзакции для оплаты.
		/// </summary>
		public virtual Guid? ExternalTransactionId { get; set; }

		/// <summary>
		/// Возвращает или задает количество.
		/// </summary>
		public virtual int? Count { get; set; }
	}
}
