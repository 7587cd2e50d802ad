using Quarimex.Pos.Domain.BO.Wallet;
using System;

namespace Quarimex.Pos.Domain.BO.Transaction
{
	/// <summary>
	/// Confirmed operation on a specific wallet, with an optional balance snapshot taken before it.
	/// </summary>
	public abstract class MoneyWalletTransaction : MoneyTransaction
	{
		protected MoneyWalletTransaction() { }

		protected MoneyWalletTransaction(
			Guest guest,
			Guid orderId,
			DateTimeOffset createdOn,
			decimal sum,
			decimal? balanceBefore,
			Wallet.Wallet wallet) : base(orderId, createdOn, sum)
		{
			BalanceBefore = balanceBefore;
			Wallet = wallet;
			Guest = guest;
		}


		/// <summary>
		/// Overload without an order, used for operations not tied to a purchase, such as welcome
		/// bonuses; OrderId stays null.
		/// </summary>
		protected MoneyWalletTransaction(
			Guest guest,
			DateTimeOffset createdOn,
			decimal sum,
			decimal? balanceBefore,
			Wallet.Wallet wallet) : base(createdOn, sum)
		{
			BalanceBefore = balanceBefore;
			Wallet = wallet;
			Guest = guest;
		}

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
	}
}
