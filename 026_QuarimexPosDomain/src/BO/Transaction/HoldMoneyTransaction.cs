/*
 * Confirmed hold of a sum on a wallet for an order. HoldMoneyTransactionUnconfirmed.GetConfirmed
 * builds it and copies the external transaction id and count onto it.
 */
using Quarimex.Pos.Domain.BO.Wallet;
using System;

namespace Quarimex.Pos.Domain.BO.Transaction
{
	public class HoldMoneyTransaction : MoneyWalletTransaction, IPayFromBalanceTransaction, IWithExternalIdTransaction, IProductMoneyWalletTransaction
	{
		protected HoldMoneyTransaction() { }

		public HoldMoneyTransaction(
			Guest guest,
			Guid orderId,
			DateTimeOffset createdOn,
			decimal sum,
			Wallet.Wallet wallet)
			: base(guest, orderId, createdOn, sum, null, wallet) { }

		/// <summary>
		/// Возвращает или задает идентификатор внешней транзакции для оплаты.
		/// </summary>
		public virtual Guid? ExternalTransactionId { get; set; }

		public virtual int? Count { get; set; }
	}
}
