/*
 * Record of one sent push: message, sender, customer, target URL, reason, priority, binding type
 * and result status, plus whether it went through the notifications API and the status from that
 * route.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.BO.Sms;
using Loyalty.Common.Notifications;
using Loyalty.Common.Notifications.Push;

namespace jalneLio.Domain.BO.Push
{
	public class PushSentEvent: BaseEntity
	{
		public PushSentEvent() { }

		public virtual DateTime Date { get; set; }
		public virtual string Message { get; set; }
		public virtual string Sender { get; set; }
		public virtual Guid CustomerId { get; set; }
		public virtual string Url { get; set; }
		public virtual Notifications.SendReason Reason { get; set; }
		public virtual Notifications.NotificationPriority Priority { get; set; }
		public virtual BindingType BindingType { get; set; }
		public virtual Guid? GuestSubscriptionId { get; set; }
		public virtual PushTaskResult Status { get; set; }
		public virtual string ProcessorId { get; set; }
		public virtual string SentRequestId { get; set; }

		/// <summary>
		/// This flag is a plain bool, while SentViaNotificationsApi on PushSendRequest is nullable,
		/// so an event is always either true or false here.
		/// </summary>
		public virtual bool SentViaNotificationsApi { get; set; }

		public virtual PushTaskResult NotificationsApiStatus { get; set; }
	}
}
