/*
 * Notification payload for a change to a guest's magnetic card. It adds the card id, number, track
 * and a deletion flag to the base fields. The notification type, transaction type and sender type
 * are all passed in by the caller.
 */
using System;
using System.Runtime.Serialization;

using jalneLio.Common.Enums;

using static Loyalty.Common.Notifications.Notifications;

using Newtonsoft.Json;

namespace jalneLio.Domain.Data.Guests.NotificationSubscriptions {

	public class GuestMagnetCardChangedNotificationRequest : GuestChangedSubscriptionNotificationRequest {

		public GuestMagnetCardChangedNotificationRequest() {

		}
		

		/// <summary>
		/// The card fields are copied as given, with no null check on number or track.
		/// </summary>
		public GuestMagnetCardChangedNotificationRequest(
			Guid organizationId,
			Guid? uocId,
			GuestSubscriptionNotificationTypes notificationType,
			Guid customerId,
			string transactionType,
			Guid? transactionId,
			string subscriptionPassword,
			DateTimeOffset changedOn,
			string url,
			string batchUrl, SenderType targetSenderType, Guid magnetCardId, string number, string track, bool isDeleted,
            string phone, NotificationPriority priority) :

			base(organizationId, uocId, notificationType, customerId, transactionType, transactionId, subscriptionPassword,
				 changedOn, url, batchUrl, targetSenderType, phone, priority) {

			this.MagnetCardId = magnetCardId;
			this.Number = number;
			this.Track = track;
			this.IsDeleted = isDeleted;
		}

		[DataMember, JsonProperty("magnetCardId")]
		public Guid MagnetCardId { get; set; }

		[DataMember, JsonProperty("number")]
		public string Number { get; set; }

		[DataMember, JsonProperty("track")]
		public string Track { get; set; }

		[DataMember, JsonProperty("isDeleted")]
		public bool IsDeleted { get; set; }
	}
}
