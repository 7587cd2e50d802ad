/*
 * Carries a push notification that a guest's magnet card changed. It holds the card id, number,
 * track and a deletion flag, on top of the common transaction data that the base constructor sets
 * up.
 */
using System;
using JetBrains.Annotations;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using Newtonsoft.Json;

namespace jalneLio.Service.Contracts.Data.Push
{
    #pragma warning disable CS1591
    [UsedImplicitly]
    [DataContract]
    public class GuestMagnetCardChangedNotificationPushData : CommonTransactionPushDataDto
    {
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

        /// <summary>
        /// The notification type reaches the base as its enum name string. Id is assigned in the
        /// body because the base constructor does not take it.
        /// </summary>
        public GuestMagnetCardChangedNotificationPushData(Guid id, Guid organizationId,
            Guid? uocId, GuestSubscriptionNotificationTypes notificationType, 
            Guid customerId, string transactionType, string subscriptionPassword, 
            string changedOn, Guid magnetCardId, string number, string track, bool isDeleted)
            : base(organizationId, uocId, customerId, notificationType.ToString(), transactionType, changedOn, subscriptionPassword)
        {
            Id = id;
            MagnetCardId = magnetCardId;
            Number = number;
            Track = track;
            IsDeleted = isDeleted;
        }
    }
    #pragma warning restore CS1591
}
