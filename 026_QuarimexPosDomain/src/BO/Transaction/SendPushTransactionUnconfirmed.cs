using System;

namespace Quarimex.Pos.Domain.BO.Transaction
{
	/// <summary>
	/// Транзакция PUSH сообщения по системе пуш-уведомлений.
	/// </summary>
	public class SendPushTransactionUnconfirmed : TransactionUnconfirmed
	{
		/// <summary>
		/// Becomes SubscriptionId on the confirmed SendPushTransaction.
		/// </summary>
		public virtual Guid? PushEndpointId
		{
			get;
			set;
		}

		public virtual string PushText
		{
			get;
			set;
		}

		public virtual DateTimeOffset PushDieTime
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
			// The owner cannot change on confirmation; a null guest on both sides passes this
			// check.
			if (Guest?.Id != guest?.Id)
			{
				throw new InvalidOperationException(
					$"Guest cannot be changed from {Guest?.Id} to {guest?.Id} in send Push transaction for pay from balance action.");
			}

			// Guest is passed to the constructor and assigned again in the initializer. Id is
			// copied so both records share one identity.
			return new SendPushTransaction(Guest, PushEndpointId, PushText, PushDieTime, CreatedOn)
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
