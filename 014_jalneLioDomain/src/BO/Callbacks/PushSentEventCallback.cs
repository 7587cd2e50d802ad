/*
 * Serves as the shared base for push delivery callback records. It holds the sent event's id,
 * request id, date and delivery status, plus the status reported through the notifications API. A
 * record is either filled from a PushSentEvent snapshot or created with just a send date. The
 * work-part fields are never set by a constructor and are left for callers to assign.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.BO.Push;
using Loyalty.Common.Notifications.Push;

namespace jalneLio.Domain.BO.Callbacks
{
	public abstract class PushSentEventCallback : BaseEntity
	{
		private DateTime sentDate;
		private Guid pushSentEventId;
		private string sentRequestId;
		private PushTaskResult status;

		#region Properties

		public virtual Guid PushSentEventId
		{
			get => pushSentEventId;
			protected set => pushSentEventId = value;
		}

		public virtual string SentRequestId
		{
			get => sentRequestId;
			protected set => sentRequestId = value;
		}

		public virtual DateTime SentDate
		{
			get => sentDate;
			protected set => sentDate = value;
		}

		/// <summary>
		/// Status has a public setter, so callers can update it after the callback is created; the
		/// ids and date can only be changed by subclasses.
		/// </summary>
		public virtual PushTaskResult Status
		{
			get => status;
			set => status = value;
		}

		private bool sentViaNotificationsApi;
		private PushTaskResult notificationsApiStatus;

		/// <summary>
		/// The protected internal setter lets code in the same assembly, such as subclass
		/// constructors, set this flag without a PushSentEvent.
		/// </summary>
		public virtual bool SentViaNotificationsApi
		{
			get => sentViaNotificationsApi;
			protected internal set => sentViaNotificationsApi = value;
		}

		public virtual PushTaskResult NotificationsApiStatus
		{
			get => notificationsApiStatus;
			set => notificationsApiStatus = value;
		}

		/// <summary>
		/// No constructor sets these, so they stay null until a caller assigns a work part.
		/// </summary>
		public virtual DateTime? WorkPartStartTime { get; set; }
		public virtual Guid? WorkPartId { get; set; }

		#endregion

		#region Constructor

		/// <summary>
		/// Only the send date is stored; the ids, request id and both statuses keep their default
		/// values.
		/// </summary>
		protected PushSentEventCallback(DateTime sentDate)
		{
			this.sentDate = sentDate;
		}

		/// <summary>
		/// Copies the event's id, request id, status, date and notifications API fields. Later
		/// changes to the event are not reflected in this record.
		/// </summary>
		protected PushSentEventCallback(PushSentEvent sent)
		{
			pushSentEventId = sent.Id;
			sentRequestId = sent.SentRequestId;
			status = sent.Status;
			sentDate = sent.Date;

			sentViaNotificationsApi = sent.SentViaNotificationsApi;
			notificationsApiStatus = sent.NotificationsApiStatus;
		}

		protected PushSentEventCallback()
		{
		}

		#endregion
	}
}
