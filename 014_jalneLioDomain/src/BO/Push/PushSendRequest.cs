/*
 * Abstract persisted request to send a push notification to a subscription URL. Each of the two
 * static factories creates a concrete subtype and hands it to InitializeInternal. That method
 * validates the inputs, fills the request from the organization, the subscription and the caller's
 * values, and stores the notification payload as a type name plus JSON. TryCount, the work-part
 * fields and the sent request id are left at their defaults here and are updated through public
 * setters.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.BO.Crm;
using jalneLio.Domain.Data.Guests.NotificationSubscriptions;
using Loyalty.Common.Notifications;
using Loyalty.Common.Notifications.Push;
using Newtonsoft.Json;
using UUIDNext;

namespace jalneLio.Domain.BO.Push
{
	public abstract class PushSendRequest : BaseEntity
	{
		/// <summary>
		/// Static and writable, so a change affects every id generated afterwards in the process;
		/// the default is SqlServer.
		/// </summary>
		public static Database DatabaseType = Database.SqlServer;

		public virtual Notifications.SendReason Reason { get; protected set; }
		public virtual Notifications.NotificationPriority Priority { get; set; }
		public virtual DateTime RequestTime { get; protected set; }
		public virtual DateTime? ScheduleTime { get; protected set; }
		public virtual DateTime CreatedOn { get; protected set; }
		public virtual DateTime DieTime { get; protected set; }
		public virtual Guid OrganizationId { get; protected set; }
		public virtual Guid? UocId { get; set; }
		public virtual Guid LegalEntityId { get; protected set; }
		public virtual Guid? CustomerId { get; protected set; }
		public virtual Guid SubscriptionId { get; protected set; }
		public virtual string SubscriptionPassword { get; protected set; }
		public virtual string Url { get; set; }
		public virtual string BatchUrl { get; set; }
		public virtual string Sender { get; protected set; }
		public virtual string Phone { get; protected set; }
		public virtual string Text { get; protected set; }
		public virtual int TryCount { get; set; }
		public virtual Guid? WorkPartId { get; set; }
		public virtual DateTime? WorkPartStartTime { get; set; }

		public virtual PushTaskResult LastErrorStatus { get; set; }

		public virtual string SentRequestId { get; set; }
		public virtual bool? SentViaNotificationsApi { get; set; }

		public virtual PushTaskResult NotificationsApiLastErrorStatus { get; set; }

		public virtual string JsonType { get; set; }
		public virtual string JsonObj { get; set; }

		protected PushSendRequest()
		{
		}

		/// <summary>
		/// Uses UUIDNext to build a database-friendly id for the database set in DatabaseType,
		/// instead of a plain random Guid.
		/// </summary>
		protected override Guid GetNewId()
		{
			return Uuid.NewDatabaseFriendly(DatabaseType);
		}

		public override string ToString()
		{
			return $"Url:{Url} Reason: {Reason} Text: {Text}";
		}

		/// <summary>
		/// Builds a PushSendLegalEntityRequest, but the declared return type is the abstract base,
		/// so callers reach the subtype only through a cast.
		/// </summary>
		public static PushSendRequest CreateRequest(
			Organization organization,
			Guid? loginEntryId,
			Notifications.SendReason reason,
			IWalletBalanceChangedSubscription subscription,
			string phone,
			string text,
			string senderName,
			DateTime dieTime,
			DateTime? scheduleTime,
			DateTime createdOn,
			GuestChangedSubscriptionNotificationRequest notificationRequest)
		{
			var result = new PushSendLegalEntityRequest();

			InitializeInternal(
				organization,
				loginEntryId,
				result,
				reason,
				subscription,
				phone,
				text,
				senderName,
				dieTime,
				scheduleTime,
				createdOn,
				notificationRequest);

			return result;
		}

		public static PushSendSubscriptionRequest CreateSubscriptionRequest(
			Organization organization,
			Guid? loginEntryId,
			Notifications.SendReason reason,
			GuestSubscription guestSubscription,
			DAL.IGuestChangedSubscription pushSubscription,
			string phone,
			string text,
			string senderName,
			DateTime dieTime,
			DateTime? scheduleTime,
			DateTime createdOn,
			GuestActionNotificationRequest notificationRequest)
		{
			// The constructor throws on a null guestSubscription before any other validation runs.
			// pushSubscription then supplies the URL, the batch URL and the subscription password.
			var result = new PushSendSubscriptionRequest(guestSubscription);

			InitializeInternal(
				organization,
				loginEntryId,
				result,
				reason,
				pushSubscription,
				phone,
				text,
				senderName,
				dieTime,
				scheduleTime,
				createdOn,
				notificationRequest);

			return result;
		}

		/// <summary>
		/// Preconditions are checked in this order: reason is not Unknown, request is not null,
		/// subscription is not null, text is not blank, the subscription Url is not null, and
		/// UriHelper accepts the Url as absolute. The first failure throws before any field is
		/// written. organization is not checked but must not be null, because its Id, UocId and
		/// LegalEntityId are read.
		/// </summary>
		private static void InitializeInternal(
			Organization organization,
			Guid? loginEntryId,
			PushSendRequest request,
			Notifications.SendReason reason,
			IWalletBalanceChangedSubscription guestChangedSubscription,
			string phone,
			string text,
			string sender,
			DateTime dieTime,
			DateTime? scheduleTime,
			DateTime createdOn,
			GuestChangedSubscriptionNotificationRequest notificationRequest)
		{
			// An Unknown reason is reported with an ArgumentNullException that names reason.
			if (reason == Notifications.SendReason.Unknown)
			{
				throw new ArgumentNullException(nameof(reason));
			}

			if (request == null)
			{
				throw new ArgumentNullException(nameof(request));
			}

			if (guestChangedSubscription == null)
			{
				throw new ArgumentNullException(nameof(guestChangedSubscription));
			}

			if (string.IsNullOrWhiteSpace(text))
			{
				throw new ArgumentNullException(nameof(text));
			}

			if (guestChangedSubscription.Url == null)
			{
				throw new ArgumentNullException(nameof(guestChangedSubscription), $"Url is null for subscription {guestChangedSubscription.Id}");
			}

			if (!UriHelper.IsAbsoluteUrlCorrect(guestChangedSubscription.Url))
			{
				throw new ArgumentOutOfRangeException(nameof(guestChangedSubscription), $"Invalid url {guestChangedSubscription.Url}, text: {text}");
			}

			// RequestTime comes from SystemTime.Now, while CreatedOn below comes from the caller,
			// so the two can differ.
			request.RequestTime = SystemTime.Now;
			request.Reason = reason;
			// When no notification request is given, the priority falls back to Low.
			request.Priority = notificationRequest?.Priority ?? Notifications.NotificationPriority.Low;

			request.OrganizationId = organization.Id;
			request.UocId = organization.UocId;
			request.LegalEntityId = organization.LegalEntityId;
			request.CustomerId = loginEntryId;
			request.SubscriptionId = guestChangedSubscription.Id;
			request.SubscriptionPassword = guestChangedSubscription.SubscriptionPassword;
			request.Url = guestChangedSubscription.Url;
			request.BatchUrl = guestChangedSubscription.BatchUrl;
			request.Phone = phone;
			request.Text = text;
			request.Sender = sender;
			request.DieTime = dieTime;
			request.ScheduleTime = scheduleTime;
			request.CreatedOn = createdOn;
			// Initial statuses: LastErrorStatus starts as PhoneError and
			// NotificationsApiLastErrorStatus starts as None.
			request.LastErrorStatus = PushTaskResult.PhoneError;
			request.NotificationsApiLastErrorStatus = PushTaskResult.None;
			// JsonType keeps the full name of the runtime type so that JsonObj can be matched to
			// it. When notificationRequest is null, JsonType is null and Json.NET writes the text
			// null into JsonObj.
			request.JsonType = notificationRequest?.GetType().FullName;
			request.JsonObj = JsonConvert.SerializeObject(notificationRequest);
		}
	}
}
