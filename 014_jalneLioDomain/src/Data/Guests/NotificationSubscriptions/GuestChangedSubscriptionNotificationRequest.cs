/*
 * Base payload for every guest-change notification. The constructor gives each instance a fresh
 * Id, stores ChangedOn as text in the round-trip "O" format, and records the routing data. Members
 * with DataMember and JsonProperty form the message body. Url, BatchUrl, TargetSenderType and
 * Priority are JsonIgnore and have no DataMember, so they steer delivery but stay out of the
 * serialized body under both serializers.
 */
using System;
using System.Runtime.Serialization;

using jalneLio.Common.Enums;

using static Loyalty.Common.Notifications.Notifications;

using MassTransit;

using Newtonsoft.Json;

namespace jalneLio.Domain.Data.Guests.NotificationSubscriptions {

	[DataContract]
	public class GuestChangedSubscriptionNotificationRequest {

		/// <summary>
		/// Leaves Id as Guid.Empty and ChangedOn as null.
		/// </summary>
		public GuestChangedSubscriptionNotificationRequest() {
		}

		public GuestChangedSubscriptionNotificationRequest(
			Guid organizationId,
			Guid? uocId,
			GuestSubscriptionNotificationTypes notificationType, 
			Guid customerId,
			string transactionType,
			Guid? transactionId,
			string subscriptionPassword,
			DateTimeOffset changedOn,
			string url,
			string batchUrl, SenderType targetSenderType, string phone, NotificationPriority priority) {
			
			// MassTransit's NewId yields a new Guid on each call, so building a request twice for
			// one change produces two different ids.
			this.Id = NewId.NextGuid();
			this.OrganizationId = organizationId;
			this.UocId = uocId;
			this.CustomerId = customerId;
			this.TransactionType = transactionType;
			this.TransactionId = transactionId;
			this.SubscriptionPassword = subscriptionPassword;
			// The "O" format keeps the offset and seven fractional-second digits, so the text can
			// be parsed back to the same DateTimeOffset.
			this.ChangedOn = changedOn.ToString("O");
			this.Url = url;
			this.BatchUrl = batchUrl;
			this.TargetSenderType = targetSenderType;
			this.NotificationType = notificationType;
			this.Phone = phone;
			this.Priority = priority;
		}

		[DataMember, JsonProperty("id")]
		public Guid Id { get; set; }

		[DataMember, JsonProperty("organizationId")]
		public Guid OrganizationId { get; set; }

		[DataMember, JsonProperty("uocId")]
		public Guid? UocId { get; set; }

		[DataMember, JsonProperty("notificationType")]
		public GuestSubscriptionNotificationTypes NotificationType { get; set; }

		[DataMember, JsonProperty("customerId")]
		public Guid CustomerId { get; set; }
		
		[DataMember, JsonProperty("phone")]
		public string Phone { get; set; }

		[DataMember, JsonProperty("transactionType")]
		public string TransactionType { get; set; }

		[DataMember, JsonProperty("transactionId")]
		public Guid? TransactionId { get; set; }

		[DataMember, JsonProperty("subscriptionPassword")]
		public string SubscriptionPassword { get; set; }

		[DataMember, JsonProperty("changedOn")]
		public string ChangedOn { get; set; }

		/// <summary>
		/// Url, BatchUrl, TargetSenderType and Priority are kept only in memory, for delivery.
		/// </summary>
		[JsonIgnore]
		public string Url { get; set; }

		[JsonIgnore]
		public string BatchUrl { get; set; }

		[JsonIgnore]
		public SenderType TargetSenderType { get; set; }

		[JsonIgnore]
		public NotificationPriority Priority { get; set; }
	}
}
