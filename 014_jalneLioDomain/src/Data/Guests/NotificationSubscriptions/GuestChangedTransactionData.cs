/*
 * Collects request-to-subscription bindings in two forms: grouped by sender type in a dictionary,
 * and as one flat list. Both start empty and are changed only in place, since neither has a
 * setter.
 */
using System.Collections.Generic;

using jalneLio.Common.Enums;

namespace jalneLio.Domain.Data.Guests.NotificationSubscriptions {
	public class GuestChangedTransactionData {
		public Dictionary<SenderType, List<GuestChangedNotificationRequestToSubscriptionBinding>> ChangesByType { get; } = new();

		public List<GuestChangedNotificationRequestToSubscriptionBinding> ChangesBySubscription { get; } = new();
	}
}
