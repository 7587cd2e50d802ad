/*
 * A simple push notification request: it fixes the base notification type to SimplePush, the
 * transaction type text to "SimplePush" and the sender to Web, and adds sender, text and phone to
 * the JSON body.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data.Guests.NotificationSubscriptions;
using Newtonsoft.Json;

namespace jalneLio.Service.Contracts.Data.Guests.NotificationSubscriptions
{
	[DataContract]
	public class GuestActionNotificationRequest : GuestChangedSubscriptionNotificationRequest
	{
		/// <summary>
		/// Has JsonIgnore and no DataMember, so the subscription id stays out of both serialized
		/// forms and is used only in memory.
		/// </summary>
		[JsonIgnore]
		public Guid SubscriptionId { get; set; }

		[DataMember]
		[JsonProperty("sender")]
		public string Sender { get; set; }

		[DataMember]
		[JsonProperty("text")]
		public string Text { get; set; }

		[DataMember]
		[JsonProperty("phone")]
		public string Phone { get; set; }

		/// <summary>
		/// Phone comes before text in the parameter list; changedOn becomes text through
		/// DateTimeOffset.ToString, which follows the current culture.
		/// </summary>
		public GuestActionNotificationRequest(
			Guid organizationId,
			Guid? uocId,
			Guid customerId,
			Guid subscriptionId,
			string url,
			string batchUrl,
			string sender,
			string phone,
			string text,
			string subscriptionPassword,
			DateTimeOffset changedOn)
			: base(
				organizationId: organizationId,
				uocId: uocId,
				notificationType: GuestSubscriptionTypes.SimplePush,
				customerId: customerId,
				transactionType: "SimplePush",
				subscriptionPassword: subscriptionPassword,
				changedOn: changedOn.ToString(),
				url: url,
				batchUrl: batchUrl,
				targetSenderType: SenderType.Web)
		{
			SubscriptionId = subscriptionId;
			Sender = sender;
			Phone = phone;
			Text = text;
		}
	}
}
