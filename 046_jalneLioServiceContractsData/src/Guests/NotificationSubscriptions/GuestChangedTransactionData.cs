/*
 * Holds change notification bindings in two collections, one keyed by sender type and one flat
 * list; both exist from construction and cannot be replaced, and nothing here ties their contents
 * together.
 */
using System.Collections.Generic;

namespace jalneLio.Service.Contracts.Data.Guests.NotificationSubscriptions
{
	public class GuestChangedTransactionData
	{
		public Dictionary<SenderType, List<GuestChangedNotificationRequestToSubscriptionBinding>> ChangesByType { get; }
			= new Dictionary<SenderType, List<GuestChangedNotificationRequestToSubscriptionBinding>>();

		public List<GuestChangedNotificationRequestToSubscriptionBinding> ChangesBySubscription { get; }
			= new List<GuestChangedNotificationRequestToSubscriptionBinding>();

		public GuestChangedTransactionData()
		{
		}
	}
}
