/*
 * Notification payload about a guest action. It fixes the base fields to ResultOfSearchingAGuest,
 * the transaction type "SimplePush" and SenderType.Directly, so callers cannot choose them. It
 * then adds sender, text, order, delivery, terminal group and subscription fields, each serialized
 * under the JSON name in its attribute.
 */
using System;
using System.Runtime.Serialization;

using jalneLio.Common.Enums;

using static Loyalty.Common.Notifications.Notifications;

using Newtonsoft.Json;

namespace jalneLio.Domain.Data.Guests.NotificationSubscriptions {

	[DataContract]
	public class GuestActionNotificationRequest : GuestChangedSubscriptionNotificationRequest {

		[DataMember, JsonProperty("sender")]
		public string Sender { get; set; }

		[DataMember, JsonProperty("text")]
		public string Text { get; set; }

		[DataMember, JsonProperty("orderNumber")]
		public int? OrderNumber { get; set; }

		[DataMember, JsonProperty("isDelivery")]
		public bool? IsDelivery { get; set; }
		
		[DataMember, JsonProperty("terminalGroupId")]
		public Guid? TerminalGroupId { get; set; }

		[DataMember, JsonProperty("subscriptionId")] 
		public Guid? SubscriptionId { get; set; }

		/// <summary>
		/// Leaves every field at its default, including a Guid.Empty Id from the base.
		/// </summary>
		public GuestActionNotificationRequest()
		{
			
		}
		
		/// <summary>
		/// subscriptionId is stored only in this class's SubscriptionId. The base knows nothing of
		/// it, and the base Id is a new value on every construction.
		/// </summary>
		public GuestActionNotificationRequest(
			Guid organizationId,
			Guid? uocId,
			Guid customerId,
			string url,
			string batchUrl,
			string sender,
			string phone,
			string text,
			string subscriptionPassword,
			DateTimeOffset changedOn,
			Guid? subscriptionId,
			int? orderNumber,
			bool? isDelivery,
			Guid? terminalGroupId,
			NotificationPriority priority,
			Guid? transactionId)
			: base(
				organizationId,
				uocId,
				GuestSubscriptionNotificationTypes.ResultOfSearchingAGuest,
				customerId,
				"SimplePush",
				transactionId,
				subscriptionPassword,
				changedOn,
				url,
				batchUrl,
				SenderType.Directly,
				phone,
				priority)
		{
			Sender = sender;
			Text = text;
			OrderNumber = orderNumber;
			IsDelivery = isDelivery;
			TerminalGroupId = terminalGroupId;
			SubscriptionId = subscriptionId;
		}
	}
}
