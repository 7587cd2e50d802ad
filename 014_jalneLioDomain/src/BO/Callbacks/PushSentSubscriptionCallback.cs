/*
 * Holds a push callback tied to a guest subscription. It adds only the optional subscription id,
 * copied from the sent event, and a ToString that writes out every field for logging.
 */
using System;
using jalneLio.Domain.BO.Push;

namespace jalneLio.Domain.BO.Callbacks
{
	public class PushSentSubscriptionCallback : PushSentEventCallback
	{
		private Guid? guestSubscriptionId;

		public virtual Guid? GuestSubscriptionId
		{
			get => guestSubscriptionId;
			protected internal set => guestSubscriptionId = value;
		}

		#region Constructors

		public PushSentSubscriptionCallback(DateTime sentTime) : base(sentTime)
		{
		}

		/// <summary>
		/// GuestSubscriptionId is copied as a nullable value with no check, so an event without a
		/// subscription gives a callback whose id is null.
		/// </summary>
		public PushSentSubscriptionCallback(PushSentEvent sent) : base(sent)
		{
			guestSubscriptionId = sent.GuestSubscriptionId;
		}

		protected PushSentSubscriptionCallback(): base()
		{
		}

		#endregion

		/// <summary>
		/// Writes the id, request id, date, subscription, event, work part, status and
		/// notifications API fields on one line, in that order.
		/// </summary>
		public override string ToString()
		{
			return $"Id:'{Id}' SentRequestId:'{SentRequestId}' SentDate: '{SentDate}' GuestSubscriptionId:'{GuestSubscriptionId}' PushSentEventId:'{PushSentEventId}' WorkPartId:'{WorkPartId}' " +
			       $"WorkPartStartTime:'{WorkPartStartTime}' Status:'{Status}' SentViaNotificationsApi:{SentViaNotificationsApi} NotificationsApiStatus:{NotificationsApiStatus}";
		}
	}
}
