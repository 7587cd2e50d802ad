/*
 * Notification payload for a change in a guest's participation in a program. It adds the program
 * id and an exclusion flag to the base fields, with every other value passed in by the caller.
 */
using System;
using System.Runtime.Serialization;

using jalneLio.Common.Enums;

using static Loyalty.Common.Notifications.Notifications;

using Newtonsoft.Json;

namespace jalneLio.Domain.Data.Guests.NotificationSubscriptions {

	public class GuestParticipationInTheProgramChangedNotificationRequest : GuestChangedSubscriptionNotificationRequest {

		public GuestParticipationInTheProgramChangedNotificationRequest() {

		}
		

		/// <summary>
		/// isExcluded is stored as given. The notification type is whatever the caller passes, not
		/// derived from this flag.
		/// </summary>
		public GuestParticipationInTheProgramChangedNotificationRequest(
			Guid organizationId,
			Guid? uocId,
			GuestSubscriptionNotificationTypes notificationType,
			Guid customerId,
			string transactionType,
			Guid? transactionId,
			string subscriptionPassword,
			DateTimeOffset changedOn,
			string url,
			string batchUrl, SenderType targetSenderType, Guid programId, bool isExcluded,
            string phone, NotificationPriority priority) :

			base(organizationId, uocId, notificationType, customerId, transactionType, transactionId, subscriptionPassword,
				 changedOn, url, batchUrl, targetSenderType, phone, priority) {

			this.ProgramId = programId;
			this.IsExcluded = isExcluded;
		}

		[DataMember, JsonProperty("programId")]
		public Guid ProgramId { get; set; }

		[DataMember, JsonProperty("isExcluded")]
		public bool IsExcluded { get; set; }
	}
}
