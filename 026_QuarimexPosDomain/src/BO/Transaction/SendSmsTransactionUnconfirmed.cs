using System;

namespace Quarimex.Pos.Domain.BO.Transaction
{
	/// <summary>
	/// Транзакция SMS сообщения по системе смс-оповещений.
	/// </summary>
	public class SendSmsTransactionUnconfirmed : TransactionUnconfirmed
	{
		public virtual string SmsText
		{
			get;
			set;
		}

		public virtual DateTimeOffset SmsDieTime
		{
			get;
			set;
		}

		public override Guest Guest { get; set; }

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
			// The owner must match; mismatched guest ids throw instead of silently reassigning the
			// SMS.
			if (Guest?.Id != guest?.Id)
			{
				throw new InvalidOperationException(
					$"Guest cannot be changed from {Guest?.Id} to {guest?.Id} in send sms transaction for pay from balance action.");
			}

			// Id, order and campaign are copied so the confirmed SMS keeps the pending one's
			// identity and links.
			return new SendSmsTransaction(Guest, SmsText, SmsDieTime, CreatedOn)
			{
				Id = Id,
				Guest = Guest,
				MarketingCampaignId = MarketingCampaignId,
				Description = Description,
				LoyaltyProgramCode = LoyaltyProgramCode,
				Source = Source,
				OrderId = OrderId,
			};
		}
	}
}
