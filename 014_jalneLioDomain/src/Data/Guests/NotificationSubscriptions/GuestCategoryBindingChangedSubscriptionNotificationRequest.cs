/*
 * Notification payload for a change in a guest's category binding. It adds the category, order
 * number, delivery flag and terminal group to the base fields. The notification type and
 * transaction type come from the caller.
 */
using System;
using System.Runtime.Serialization;

using jalneLio.Common.Enums;

using static Loyalty.Common.Notifications.Notifications;

using Newtonsoft.Json;

namespace jalneLio.Domain.Data.Guests.NotificationSubscriptions {

	[DataContract]
	public class GuestCategoryBindingChangedSubscriptionNotificationRequest : GuestChangedSubscriptionNotificationRequest {

		public GuestCategoryBindingChangedSubscriptionNotificationRequest() {

		}
		
		public GuestCategoryBindingChangedSubscriptionNotificationRequest(
			Guid organizationId,
			Guid? uocId,
			GuestSubscriptionNotificationTypes notificationType,
			Guid customerId,
			string transactionType,
			Guid? transactionId,
			string subscriptionPassword,
			DateTimeOffset changedOn, 
			string url,
			string batchUrl,
			SenderType targetSenderType,
			Guid categoryId,
			string phone,
			int? orderNumber,
			bool? isDelivery, 
			Guid? terminalGroupId,
			NotificationPriority priority) :

			base(organizationId, uocId, notificationType, customerId, transactionType, transactionId, subscriptionPassword,
				 changedOn, url, batchUrl, targetSenderType, phone, priority) {

			CategoryId = categoryId;
			// The same id goes into both properties, so the JSON carries two category keys with
			// equal values and a reader of either key gets it. If only one assignment were
			// changed, the keys would disagree.
			CategoryIdObsolete = categoryId;
			OrderNumber = orderNumber;
			IsDelivery = isDelivery;
			TerminalGroupId = terminalGroupId;
		}

		/// <summary>
		/// Its JSON name differs from the key on CategoryId in one character, so both serialize as
		/// separate members.
		/// </summary>
		[DataMember, JsonProperty("сategoryId"), Obsolete("Current field contains Cyrillic 'с', use CategoryId field instead.")]
		public Guid CategoryIdObsolete { get; set; }

		[DataMember, JsonProperty("categoryId")]
		public Guid CategoryId { get; set; }

		[DataMember, JsonProperty("orderNumber")]
		public int? OrderNumber { get; set; }

		[DataMember, JsonProperty("isDelivery")]
		public bool? IsDelivery { get; set; }

		[DataMember, JsonProperty("terminalGroupId")]
		public Guid? TerminalGroupId { get; set; }
	}
}
