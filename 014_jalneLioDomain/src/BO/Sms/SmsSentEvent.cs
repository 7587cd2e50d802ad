using System;
using Loyalty.Common.Notifications;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.Sms
{
	/// <summary>
	/// Record of one SMS handed to a provider, including its cost and the billing it is linked to.
	/// </summary>
	[Serializable]
	public class SmsSentEvent : BaseEntity
	{
		#region Properties
		public virtual DateTime Date { get; set; }
		public virtual string Message { get; set; }
		public virtual string Sender { get; set; }
		public virtual string Phone { get; set; }
		public virtual int PartCount { get; set; }
		public virtual decimal Cost { get; set; }
		public virtual Notifications.SendReason Reason { get; set; }
		public virtual Notifications.NotificationPriority Priority { get; set; }

		/// <summary>
		/// Тип привязки. Где лежат деньги от транзакции: на бонусном счете или на счете юрлица.
		/// </summary>
		public virtual BindingType BindingType { get; set; }

		/// <summary>
		/// Тип привязки равен .Relocatable или .LegalEntity в зависимости того, куда указывает TransactionId или GuestSubscriptionId.
		/// Если Relocatable, TransactionId можно взять в BonusTransaction из свойства Transactions.
		/// Если LegalEntity, Transaction можно взять в LegalEntityBalanceTransaction.
		/// </summary>
		public virtual Guid? TransactionId { get; set; }

		/// <summary>
		/// Set for subscription messages instead of, or alongside, TransactionId, as described on
		/// BindingType.
		/// </summary>
		public virtual Guid? GuestSubscriptionId { get; set; }

		/// <summary>
		/// Статус ответа от провайдера
		/// </summary>
		public virtual Loyalty.Common.Notifications.Sms.TaskResult Status { get; set; }

		/// <summary>
		/// Идентификатор учетной записи провайдера (например, идентификатор учетной записи Nissasms)
		/// </summary>
		public virtual string ProcessorId { get; set; }

		public virtual string SentRequestId { get; set; }


		public virtual bool UsedCustomProviderConfiguration { get; set; }

		public virtual bool SentViaNotificationsApi { get; set; }
		public virtual Loyalty.Common.Notifications.Sms.TaskResult NotificationsApiStatus { get; set; }
		#endregion
	}
}
