/*
 * Base notification sent to subscribers when a guest changes. Its JSON body carries the ids,
 * notification and transaction type, password and change time. Url, BatchUrl and TargetSenderType
 * are marked JsonIgnore and lack DataMember, so they only steer delivery in memory. Subclasses add
 * their own JSON members on top.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Annotations;
using Newtonsoft.Json;

namespace jalneLio.Service.Contracts.Data.Guests.NotificationSubscriptions
{
    [DataContract]
    public class GuestChangedSubscriptionNotificationRequest
    {
	    /// <summary>
	    /// UocId is the only nullable id; the other Guid parameters are value types.
	    /// </summary>
	    public GuestChangedSubscriptionNotificationRequest ([NotNull] Guid organizationId,
		    Guid? uocId,
		    GuestSubscriptionTypes notificationType,
		    Guid customerId,
		    string transactionType,
		    string subscriptionPassword,
		    string changedOn,
		    string url,
		    string batchUrl,
		    SenderType targetSenderType)
	    {
		    // Each construction draws a fresh Id, so two requests built from the same data still
		    // differ; the parameterless constructor leaves Id as Guid.Empty until a deserializer
		    // or caller sets it.
		    Id = Guid.NewGuid();
		    OrganizationId = organizationId;
		    UocId = uocId;
		    CustomerId = customerId;
		    TransactionType = transactionType;
		    SubscriptionPassword = subscriptionPassword;
		    // ChangedOn is kept as caller-formatted text; no parsing or format check happens here.
		    ChangedOn = changedOn;
		    Url = url;
		    BatchUrl = batchUrl;
		    TargetSenderType = targetSenderType;
			NotificationType = notificationType;
	    }

	    public GuestChangedSubscriptionNotificationRequest() {}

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
	    [JsonProperty("notificationType")]
	    public GuestSubscriptionTypes NotificationType { get; set; }

        [DataMember]
        [JsonProperty("customerId")]
        public Guid CustomerId { get; set; }

        [DataMember]
        [JsonProperty("transactionType")]
        public string TransactionType { get; set; }

        [DataMember]
        [JsonProperty("subscriptionPassword")]
        public string SubscriptionPassword { get; set; }

        [DataMember]
        [JsonProperty("changedOn")]
        public string ChangedOn { get; set; }

        /// <summary>
        /// URL to which POST request should be sent
        /// </summary>
        [JsonIgnore]
        public string Url { get; set; }

        /// <summary>
        /// URL to which POST request should be sent with list of notifications that were failed to send earlier
        /// </summary>
        [JsonIgnore]
        public string BatchUrl { get; set; }

		/// <summary>
		/// Service that handles particular type of push notifications
		/// </summary>
		[JsonIgnore]
		public SenderType TargetSenderType { get; set; }
	}
}
