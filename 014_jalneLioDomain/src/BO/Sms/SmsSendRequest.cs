/*
 * An abstract persisted SMS send request, shared by system, subscription and
 * legal-entity-transaction requests. Each static Create method builds its subtype and passes it to
 * InitializeInternal. That method checks the reason, destination text and phone format, raises a
 * deadline closer than ten minutes, and stamps the request time. Requests created this way start
 * with NotificationsApiLastErrorStatus set to NotSent. Delivery-tracking values such as TryCount,
 * WorkPartId, WorkPartStartTime and SentRequestId have public setters and are not set at creation.
 */
using System;
using JetBrains.Annotations;
using Loyalty.Common.Notifications;
using Brarovo.Framework.Common.Phone;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.BO.Crm;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.BO.Transaction;

namespace jalneLio.Domain.BO.Sms
{
	[Serializable]
	public abstract class SmsSendRequest : BaseEntity
	{
		#region Properties
		/// <summary>
		/// These setters are protected, so outside code can only read the value. InitializeInternal
		/// sets them when a request is created.
		/// </summary>
		public virtual Notifications.SendReason Reason { get; protected set; }
		public virtual Notifications.NotificationPriority Priority { get; set; }
		public virtual DateTime RequestTime { get; protected set; }
		public virtual DateTime? ScheduleTime { get; set; }
		public virtual DateTime DieTime { get; protected set; }
		public virtual string Destination { get; protected set; }
		public virtual string Sender { get; protected set; }
		public virtual string Text { get; protected set; }
		/// <summary>
		/// Callers supply this for transacted and subscription requests. For system requests it is
		/// estimated from the text.
		/// </summary>
		public virtual int ExpectedPartCount { get; protected set; }
		public virtual int TryCount { get; set; }
		public virtual Guid? WorkPartId { get; set; }
		public virtual DateTime? WorkPartStartTime { get; set; }
		public virtual Loyalty.Common.Notifications.Sms.TaskResult LastErrorStatus { get; set; }
		public virtual string SentRequestId { get; set; }

		public virtual bool? SentViaNotificationsApi { get; set; }
		public virtual Loyalty.Common.Notifications.Sms.TaskResult NotificationsApiLastErrorStatus { get; set; }

		#endregion

		#region .ctor
		protected SmsSendRequest() { }

		public override string ToString()
		{
			return $"Dest:{Destination} Reason: {Reason} Text: {Text}";
		}

		#endregion

		#region static
		/// <summary>
		/// The transaction is checked here before the subtype is constructed. Unlike the other two
		/// factories, a blank senderName is passed on unchanged rather than turned into null.
		/// </summary>
		public static SmsSendLegalEntityBalanceTransactionRequest CreateTransactedRequest(
			LegalEntityBalanceTransaction transaction, Notifications.SendReason reason, string destination,
			string text, string senderName, int expectedPartCount,
			DateTime dieTime, DateTime? scheduleTime,
			Notifications.NotificationPriority priority = Notifications.NotificationPriority.Normal)
		{
			if(transaction == null)
			{
				throw new ArgumentNullException(nameof(transaction));
			}

			var request = new SmsSendLegalEntityBalanceTransactionRequest(transaction);

			InitializeInternal(request, reason, destination, text, senderName, expectedPartCount, dieTime, scheduleTime, priority);

			return request;
		}

		public static SmsSendSystemRequest CreateSystemRequest(
			Notifications.SendReason reason, string destination,
			string text, [CanBeNull] string sender, DateTime dieTime,
			DateTime? scheduleTime,
			Notifications.NotificationPriority priority = Notifications.NotificationPriority.Normal)
		{
			// Empty and whitespace-only senders are stored as null, so "no sender" has only one
			// form.
			if(string.IsNullOrWhiteSpace(sender))
			{
				sender = null;
			}

			var request = new SmsSendSystemRequest();

			// The part count is estimated from the message text instead of being supplied by the
			// caller.
			InitializeInternal(request, reason, destination, text, sender, SmsUtils.GetSmsCountEstimation(text), dieTime, scheduleTime, priority);

			return request;
		}

		/// <summary>
		/// The reason is always Subscription. The subtype constructor throws if the transaction or
		/// the guest subscription is null, before any field is filled.
		/// </summary>
		public static SmsSendSubscriptionRequest CreateSubscriptionRequest(
			SubscriptionLegalEntityBalanceTransaction transaction, GuestSubscription guestSubscription, string destination,
			string text, [CanBeNull] string sender, int expectedPartCount, DateTime dieTime, DateTime? scheduleTime,
			Notifications.NotificationPriority priority = Notifications.NotificationPriority.Normal)
		{
			if(string.IsNullOrWhiteSpace(sender))
			{
				sender = null;
			}

			var request = new SmsSendSubscriptionRequest(transaction, guestSubscription);

			InitializeInternal(request, Notifications.SendReason.Subscription, destination, text, sender, expectedPartCount, dieTime, scheduleTime, priority);

			return request;
		}

		/// <summary>
		/// All checks run before any assignment. A request that fails validation is therefore never
		/// filled, and the exception reaches the calling factory, which returns nothing.
		/// </summary>
		private static void InitializeInternal(
			SmsSendRequest request, Notifications.SendReason reason, string destination, string text,
			[CanBeNull] string sender, int expectedPartCount, DateTime dieTime, DateTime? scheduleTime, Notifications.NotificationPriority priority)
		{
			if(reason == Notifications.SendReason.Unknown)
			{
				throw new ArgumentNullException(nameof(reason));
			}
			if(string.IsNullOrWhiteSpace(destination))
			{
				throw new ArgumentNullException(nameof(destination));
			}
			if(string.IsNullOrWhiteSpace(text))
			{
				throw new ArgumentNullException(nameof(text));
			}
			// The phone format is checked only after the blank check, so a blank destination gets
			// ArgumentNullException rather than this error. The error message includes both the
			// number and the text.
			if(!PhoneUtils.IsMatch(destination))
			{
				throw new ArgumentOutOfRangeException(nameof(destination), "Invalid Phone Number " + destination + ", text: " + text);
			}
			// A single current time is used both for the deadline floor and for RequestTime, so
			// the two agree.
			var now = SystemTime.Now;
			// If the current time is 12:00, a dieTime of 12:05 or earlier becomes 12:10, while
			// 12:30 is kept exactly as given.
			if((dieTime - now).TotalMinutes < 10)
			{
				dieTime = now.AddMinutes(10);
			}

			request.RequestTime = now;
			request.Reason = reason;
			request.Destination = destination;
			request.Text = text;
			request.Sender = sender;
			request.DieTime = dieTime;
			request.ScheduleTime = scheduleTime;
			request.ExpectedPartCount = expectedPartCount;
			request.NotificationsApiLastErrorStatus = Loyalty.Common.Notifications.Sms.TaskResult.NotSent;
			request.Priority = priority;
		}
		#endregion
	}
}
