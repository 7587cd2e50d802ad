/*
 * An in-memory SMS request whose reason is always Subscription and which also carries a guest
 * subscription. Both constructors go through the base checks and the ten-minute lifetime floor.
 */
using System;
using Loyalty.Common.Notifications;
using jalneLio.Domain.BO.Crm;

namespace jalneLio.Domain.BO.Sms
{
	public class SmsSubscriptionRequest : SmsRequest
	{
		public GuestSubscription GuestSubscription { get; }

		public SmsSubscriptionRequest(GuestSubscription guestSubscription, string destination, string message, DateTime dieTime) :
			base(Notifications.SendReason.Subscription, destination, message, dieTime)
		{
			GuestSubscription = guestSubscription;
		}

		public SmsSubscriptionRequest(GuestSubscription guestSubscription, string destination, string message, TimeSpan lifePeriod) :
			base(Notifications.SendReason.Subscription, destination, message, lifePeriod)
		{
			GuestSubscription = guestSubscription;
		}
	}
}
