/*
 * Wraps an array of notification requests under the JSON key "requests".
 */
using System.Runtime.Serialization;

using Newtonsoft.Json;

namespace jalneLio.Domain.Data.Guests.NotificationSubscriptions {
	[DataContract]
	public class GuestChangedSubscriptionNotificationRequestBatch {

		[DataMember, JsonProperty("requests")]
		public GuestChangedSubscriptionNotificationRequest[] Requests { get; set; }
	}
}
