using Quarimex.Pos.Domain.BO.Wallet;
using System;

namespace Quarimex.Pos.Domain.BO.Transaction
{
	/// <summary>
	/// Pending wallet operation. Its fields mirror MoneyWalletTransaction so they can be copied
	/// across when it is confirmed.
	/// </summary>
	public abstract class MoneyWalletTransactionUnconfirmed : MoneyTransactionUnconfirmed
	{
		/// <summary>
		/// Возвращает или задает Кошелек, с которым производится операция.
		/// </summary>
		public virtual Wallet.Wallet Wallet { get; set; }

		/// <summary>
		/// Возвращает или задает Максимальный объем доступных клиенту для использования (для списания) средств с кошелька, привязанного к счету до момента совершения клиентом операции.
		/// </summary>
		public virtual decimal? BalanceBefore { get; set; }

		/// <summary>
		/// Отправлять ли этому гостю кастомное Sms сообщение?
		/// </summary>
		public virtual bool SendCustomSms { get; set; }

		/// <summary>
		/// Отправлять ли этому гостю кастомное PUSH сообщение?
		/// </summary>
		public virtual bool SendCustomPush { get; set; }

		/// <summary>
		/// Kept only in the pending form; MoneyWalletTransaction has no matching property to
		/// receive it.
		/// </summary>
		public virtual Guid? PushEndpointId { get; set; }

		protected MoneyWalletTransactionUnconfirmed() { }
	}
}
