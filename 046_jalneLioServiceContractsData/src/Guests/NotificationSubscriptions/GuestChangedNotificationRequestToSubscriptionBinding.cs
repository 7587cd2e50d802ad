/*
 * Pairs a subscription id with one change notification request; both are fixed at construction,
 * though the request object itself stays mutable.
 */
using System;

namespace jalneLio.Service.Contracts.Data.Guests.NotificationSubscriptions
{
	public class GuestChangedNotificationRequestToSubscriptionBinding
	{
		public GuestChangedNotificationRequestToSubscriptionBinding(Guid subscriptionId, GuestChangedSubscriptionNotificationRequest notificationRequest)
		{
			SubscriptionId = subscriptionId;
			NotificationRequest = notificationRequest;
		}

		public Guid SubscriptionId { get; }
		public GuestChangedSubscriptionNotificationRequest NotificationRequest { get; }
	}
}
