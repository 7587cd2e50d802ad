using Quarimex.Pos.Domain.BO.Transaction;
using Quarimex.Pos.Domain.BO.Wallet;
using System;

namespace Quarimex.Pos.Domain.BO.Transaction
{
	/// <summary>
	/// Транзакция отложенной оплаты. Создается в ожидании закрытия заказа. После события закрытия будет производиться
	/// оплата в рамках транзакции закрытия заказа.
	/// </summary>
	public class HoldMoneyTransactionUnconfirmed : MoneyTransactionUnconfirmed, IPayFromBalanceTransaction, IWithExternalIdTransaction, IProductMoneyWalletTransaction
	{
		protected HoldMoneyTransactionUnconfirmed() { }


		/// <summary>
		/// Unlike the other unconfirmed money transactions, this one keeps Wallet directly rather
		/// than inheriting it from MoneyWalletTransactionUnconfirmed.
		/// </summary>
		public HoldMoneyTransactionUnconfirmed(
			Guid orderId,
			Guest guest,
			Wallet.Wallet wallet,
			decimal sum,
			DateTimeOffset createdOn)
		{
			OrderId = orderId;
			Guest = guest;
			Wallet = wallet;
			Sum = sum;
			CreatedOn = createdOn;
		}

		/// <summary>
		/// Возвращает или задает идентификатор внешней транзакции для оплаты.
		/// </summary>
		public virtual Guid? ExternalTransactionId { get; set; }

		/// <summary>
		/// Количество продуктов для оплаты продуктовым счетом. Для унификации интерфейсов он есть и при оплате суммой.
		/// </summary>
		public virtual int? Count { get; set; }

		public virtual Wallet.Wallet Wallet { get; set; }

		/// <summary>
		/// Возвращает подтвержденный аналог этой транзакции. И подтвержденная и неподтвержденная транзакция имеют одинаковый Id.
		/// </summary>
		/// <param name="guest">
		/// Подтвержденный гость-владелец транзакции. Подтверждение требуется, т к может быть создана либо новая транзакция, либо
		/// будет изменен уже существующий экземпляр. В любом случае нужен владелец транзакции и создаваемые экземпляры (по крайней мере
		/// их можно разделить на 2 категории).
		/// </param>
		/// <returns>Подтвержденный экземпляр.</returns>
		public override Transaction GetConfirmed(Guest guest)
		{
			// The owner must match the one captured at creation. Two null guests compare equal and
			// pass this check.
			if (Guest?.Id != guest?.Id)
			{
				throw new InvalidOperationException(
					$"Guest cannot be changed from {Guest?.Id} to {guest?.Id} in pay from balance transaction");
			}

			// ReSharper disable once PossibleInvalidOperationException
			return new HoldMoneyTransaction(Guest, OrderId.Value, CreatedOn, Sum, Wallet)
			{
				Id = Id,
				Count = Count,
				MarketingCampaignId = MarketingCampaignId,
				Description = Description,
				ExternalTransactionId = ExternalTransactionId,
				LoyaltyProgramCode = LoyaltyProgramCode,
				Source = Source,
			};
		}
	}
}
