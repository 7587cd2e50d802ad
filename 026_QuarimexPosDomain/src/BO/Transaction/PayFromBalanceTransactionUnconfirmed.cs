using Quarimex.Pos.Domain.BO.Wallet;
using System;

namespace Quarimex.Pos.Domain.BO.Transaction
{
	/// <summary>
	/// Pending payment from a wallet balance for an order; GetConfirmed turns it into
	/// PayFromBalanceTransaction.
	/// </summary>
	public class PayFromBalanceTransactionUnconfirmed : MoneyWalletTransactionUnconfirmed, IWithExternalIdTransaction, IProductMoneyWalletTransaction, IPayFromBalanceTransaction
	{
		protected PayFromBalanceTransactionUnconfirmed() { }

		public PayFromBalanceTransactionUnconfirmed(
			Guid orderId,
			Guest guest,
			Guid? certificateId,
			Wallet.Wallet wallet,
			decimal sum,
			decimal? balanceBefore,
			DateTimeOffset createdOn)
		{
			// CertificateId is only kept in this intermediate form before confirmation, as
			// Transaction.CertificateId states.
			OrderId = orderId;
			Guest = guest;
			CertificateId = certificateId;
			Wallet = wallet;
			Sum = sum;
			BalanceBefore = balanceBefore;
			CreatedOn = createdOn;
		}

		/// <summary>
		/// Возвращает или задает идентификатор внешней транзакции для оплаты.
		/// </summary>
		public virtual Guid? ExternalTransactionId { get; set; }

		/// <summary>
		/// Возвращает или задает количество единиц продуктового счета (т е передан кошелек-продукт).
		/// </summary>
		public virtual int? Count { get; set; }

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
			// Confirmation cannot change the owner; two null guests still pass this check.
			if (Guest?.Id != guest?.Id)
			{
				throw new InvalidOperationException(
					$"Guest cannot be changed from {Guest?.Id} to {guest?.Id} in pay from balance transaction");
			}

			// ReSharper disable once PossibleInvalidOperationException
			return new PayFromBalanceTransaction(Guest, OrderId.Value, CreatedOn, Wallet, Sum, BalanceBefore)
			{
				Id = Id,
				CertificateId = CertificateId,
				Count = Count,
				MarketingCampaignId = MarketingCampaignId,
				Description = Description,
				ExternalTransactionId = ExternalTransactionId,
				LoyaltyProgramCode = LoyaltyProgramCode,
				Source = Source,
				SendCustomSms = SendCustomSms,
				SendCustomPush = SendCustomPush,
			};
		}
	}
}
