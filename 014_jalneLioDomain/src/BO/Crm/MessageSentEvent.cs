/*
 * Records one sent message as a fixed snapshot: the guest login, its GuestSubscription, subject,
 * body, date and event type, settable only through the constructor.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.Crm
{
	public class MessageSentEvent : BaseEntity
	{
		protected MessageSentEvent() {}

		/// <summary>
		/// Unlike GuestSubscription, no argument is null-checked, and Date comes from the caller
		/// rather than the system clock.
		/// </summary>
		public MessageSentEvent(JalneLioPrivateLoginInfo privateLoginInfo, GuestSubscription guestSubscription, string messageSubject,
							string message, DateTime date, MessageSentEventType eventType)
		{
			PrivateLoginInfo = privateLoginInfo;
			GuestSubscription = guestSubscription;
			MessageSubject = messageSubject;
			Message = message;
			Date = date;
			EventType = eventType;
		}

		public virtual JalneLioPrivateLoginInfo PrivateLoginInfo { get; protected set; }

		public virtual GuestSubscription GuestSubscription { get; protected set; }

		public virtual string Message { get; protected set; }

		public virtual string MessageSubject { get; protected set; }

		public virtual DateTime Date { get; protected set; }

		public virtual MessageSentEventType EventType { get; protected set; }
	}
}
