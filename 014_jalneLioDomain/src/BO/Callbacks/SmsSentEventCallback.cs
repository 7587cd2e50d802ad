/*
 * Serves as the shared base for SMS delivery callback records. It keeps the sent event's id, date
 * and status, plus the notifications API flag and status. A callback is built either from an
 * SmsSentEvent snapshot or from a send date alone. The work-part fields are not set by any
 * constructor and are left for callers to assign.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.BO.Sms;
using Loyalty.Common.Notifications.Sms;

namespace jalneLio.Domain.BO.Callbacks
{
	public abstract class SmsSentEventCallback : BaseEntity
	{
		private DateTime sentDate;
		private Guid smsSentEventId;
		private TaskResult status;

		#region Properties

		public virtual Guid SmsSentEventId
		{
			get => smsSentEventId;
			protected set => smsSentEventId = value;
		}

		public virtual DateTime SentDate
		{
			get => sentDate;
			protected set => sentDate = value;
		}

		/// <summary>
		/// Unlike NotificationsApiStatus, Status can only be changed by subclasses after
		/// construction.
		/// </summary>
		public virtual TaskResult Status
		{
			get => status;
			protected set => status = value;
		}
		
		#endregion

		#region Constructors

		/// <summary>
		/// Sets only the date; the event id, both statuses and the API flag stay at their defaults
		/// until a subclass sets them.
		/// </summary>
		protected SmsSentEventCallback(DateTime sentDate)
		{
			this.sentDate = sentDate;
		}

		/// <summary>
		/// The notifications API fields are read from the event as well, so the record reflects the
		/// event as it was at construction.
		/// </summary>
		protected SmsSentEventCallback(SmsSentEvent sent)
		{
			smsSentEventId = sent.Id;
			status = sent.Status;
			sentDate = sent.Date;
			sentViaNotificationsApi = sent.SentViaNotificationsApi;
			notificationsApiStatus = sent.NotificationsApiStatus;
		}
		
		protected SmsSentEventCallback()
		{
		}
		#endregion

		/// <summary>
		/// No constructor assigns these, so they stay null until a caller sets them.
		/// </summary>
		public virtual DateTime? WorkPartStartTime { get; set; }
		public virtual Guid? WorkPartId { get; set; }
		
		private bool sentViaNotificationsApi;
		private TaskResult notificationsApiStatus;

		/// <summary>
		/// The protected internal setter is what lets the date-only subclass constructor set this
		/// flag.
		/// </summary>
		public virtual bool SentViaNotificationsApi
		{
			get => sentViaNotificationsApi;
			protected internal set => sentViaNotificationsApi = value;
		}

		public virtual TaskResult NotificationsApiStatus
		{
			get => notificationsApiStatus;
			set => notificationsApiStatus = value;
		}
	}
}
