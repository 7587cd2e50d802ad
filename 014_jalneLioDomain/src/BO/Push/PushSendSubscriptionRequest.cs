/*
 * Push send request tied to one guest subscription, which must be given and cannot be changed from
 * outside after construction.
 */
using System;
using jalneLio.Domain.BO.Crm;

namespace jalneLio.Domain.BO.Push
{
	public class PushSendSubscriptionRequest : PushSendRequest
	{
		private GuestSubscription guestSubscription;

		public virtual GuestSubscription GuestSubscription
		{
			get => guestSubscription;
			protected set => guestSubscription = value;
		}

		// Конструктор для NHibernate (именно Protected)
		protected PushSendSubscriptionRequest()
		{
		}

		public PushSendSubscriptionRequest(GuestSubscription guestSubscription)
		{
			// Throws ArgumentNullException when guestSubscription is null.
			this.guestSubscription = guestSubscription ?? throw new ArgumentNullException(nameof(guestSubscription));
		}
	}
}
