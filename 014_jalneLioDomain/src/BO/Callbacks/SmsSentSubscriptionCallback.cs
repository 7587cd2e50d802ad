/*
 * Holds an SMS callback for a message sent to a guest subscription. It adds the subscription id
 * and the message part count, both read from the sent event; a date-only constructor can also mark
 * the record as sent through the notifications API.
 */
using System;
using jalneLio.Domain.BO.Sms;

namespace jalneLio.Domain.BO.Callbacks
{
	public class SmsSentSubscriptionCallback : SmsSentEventCallback
	{
		#region Properties

		private Guid guestSubscriptionId;
		public virtual Guid GuestSubscriptionId
		{
			get => guestSubscriptionId;
			protected set => guestSubscriptionId = value;
		}

		private int partCount;
		public virtual int PartCount
		{
			get => partCount;
			protected set => partCount = value;
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Without an event, the subscription id and part count stay at their defaults; only the
		/// date and the API flag are set.
		/// </summary>
		public SmsSentSubscriptionCallback(DateTime sentTime, bool isSentViaNotificationApi = false) : base(sentTime)
		{
			SentViaNotificationsApi = isSentViaNotificationApi;
		}

		public SmsSentSubscriptionCallback(SmsSentEvent sent) : base(sent)
		{
			// Events without a subscription id are rejected, because the id is stored as a
			// non-nullable Guid.
			if(sent.GuestSubscriptionId == null)
				throw new ArgumentNullException("GuestSubscriptionId is not defined.");

			guestSubscriptionId = sent.GuestSubscriptionId.Value;
			partCount = sent.PartCount;
		}

		protected SmsSentSubscriptionCallback()
		{
		}

		#endregion
	}
}
