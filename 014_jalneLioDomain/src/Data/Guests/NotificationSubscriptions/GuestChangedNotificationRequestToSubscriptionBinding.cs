/*
 * Pairs a notification request with the subscription it is addressed to. Both values are fixed at
 * construction.
 */
using System;

namespace jalneLio.Domain.Data.Guests.NotificationSubscriptions {
	public class GuestChangedNotificationRequestToSubscriptionBinding {
		public GuestChangedNotificationRequestToSubscriptionBinding(
			Guid subscriptionId, 
			GuestChangedSubscriptionNotificationRequest notificationRequest) {

			this.SubscriptionId = subscriptionId;
			this.NotificationRequest = notificationRequest;
		}

		public Guid SubscriptionId { get; }

		public GuestChangedSubscriptionNotificationRequest NotificationRequest { get; }
	}
}
