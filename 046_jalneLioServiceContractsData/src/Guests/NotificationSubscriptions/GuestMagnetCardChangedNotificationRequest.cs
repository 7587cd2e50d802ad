/*
 * Notification that a guest's magnet card changed, adding card id, number, track and a deletion
 * flag to the base JSON body.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace jalneLio.Service.Contracts.Data.Guests.NotificationSubscriptions
{
    public class GuestMagnetCardChangedNotificationRequest : GuestChangedSubscriptionNotificationRequest
    {
        /// <summary>
        /// The base arguments are passed positionally, so they must stay in the base constructor's
        /// order: organization, uoc, type, customer, transaction, password, changedOn, url,
        /// batchUrl, sender.
        /// </summary>
        public GuestMagnetCardChangedNotificationRequest(Guid organizationId, Guid? uocId, GuestSubscriptionTypes notificationType, Guid customerId, string transactionType, string subscriptionPassword, string changedOn, string url, string batchUrl, SenderType targetSenderType, Guid magnetCardId, string number, string track, bool isDeleted) : base(organizationId, uocId, notificationType, customerId, transactionType, subscriptionPassword, changedOn, url, batchUrl, targetSenderType)
        {
            MagnetCardId = magnetCardId;
            Number = number;
            Track = track;
            IsDeleted = isDeleted;
        }

        [DataMember]
        [JsonProperty("magnetCardId")]
		public Guid MagnetCardId { get; set; }

		[DataMember]
		[JsonProperty("number")]
		public string Number { get; set; }

		[DataMember]
		[JsonProperty("track")]
		public string Track { get; set; }

        [DataMember]
        [JsonProperty("isDeleted")]
        public bool IsDeleted { get; set; }
	}
}
