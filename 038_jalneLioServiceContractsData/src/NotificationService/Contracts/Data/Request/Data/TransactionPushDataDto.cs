using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace NotificationService.Contracts.Data.Request.Data
{
	/// <summary>
	/// Common part of a guest push sent to the notification service: which organization and guest
	/// it is about, what kind of notification and transaction it carries, and when it changed.
	/// JSON names are camelCase, as in the derived push payloads.
	/// </summary>
	[DataContract]
	public class TransactionPushDataDto
	{
		[DataMember]
		[JsonProperty("id")]
		public Guid Id { get; set; }

		[DataMember]
		[JsonProperty("organizationId")]
		public Guid OrganizationId { get; set; }

		[DataMember]
		[JsonProperty("uocId")]
		public Guid? UocId { get; set; }

		[DataMember]
		[JsonProperty("customerId")]
		public Guid CustomerId { get; set; }

		[DataMember]
		[JsonProperty("notificationType")]
		public string NotificationType { get; set; }

		[DataMember]
		[JsonProperty("transactionType")]
		public string TransactionType { get; set; }

		[DataMember]
		[JsonProperty("changedOn")]
		public string ChangedOn { get; set; }

		[DataMember]
		[JsonProperty("subscriptionPassword")]
		public string SubscriptionPassword { get; set; }
	}
}
