/*
 * Carries a guest-action push notification. The base constructor stores the shared organization,
 * customer and transaction fields, and this constructor adds sender, phone, text and order
 * details. Each added property has a camelCase JSON name and is also a data contract member.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using Newtonsoft.Json;

namespace jalneLio.Service.Contracts.Data.Push
{
	[DataContract]
	public class GuestActionNotificationRequestPushData : CommonTransactionPushDataDto
	{
		public GuestActionNotificationRequestPushData(Guid id, Guid organizationId, Guid? uocId, Guid customerId, string sender,
			string phone, string text, string subscriptionPassword, string changedOn, GuestSubscriptionNotificationTypes notificationType,
			string transactionType, int? orderNumber, bool? isDelivery, Guid? terminalGroupId)
			: base(organizationId, uocId, customerId, notificationType.ToString(), transactionType, changedOn, subscriptionPassword)
		{
			// Replaces the random Id set by the base constructor, so the caller's id is the one
			// that is sent.
			Id = id;
			Sender = sender;
			Phone = phone;
			Text = text;
			OrderNumber = orderNumber;
			IsDelivery = isDelivery;
			TerminalGroupId = terminalGroupId;
		}

		[DataMember]
		[JsonProperty("sender")]
		public string Sender { get; set; }

		[DataMember]
		[JsonProperty("phone")]
		public string Phone { get; set; }

		[DataMember]
		[JsonProperty("text")]
		public string Text { get; set; }

		[DataMember]
		[JsonProperty("orderNumber")]
		public int? OrderNumber { get; set; }

		[DataMember]
		[JsonProperty("isDelivery")]
		public bool? IsDelivery { get; set; }

		[DataMember]
		[JsonProperty("terminalGroupId")]
		public Guid? TerminalGroupId { get; set; }
	}
}
