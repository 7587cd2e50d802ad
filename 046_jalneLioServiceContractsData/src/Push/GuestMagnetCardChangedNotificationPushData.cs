/*
 * Push payload reporting a change to a guest's magnet card: the card identifier, number, track and
 * a deleted flag, added to the common transaction fields. The shared fields go through the
 * CommonTransactionPushDataDto constructor, with the subscription type enum sent as its name
 * string. The body then swaps the randomly generated Id for the caller's id and copies the card
 * fields.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data.Guests.NotificationSubscriptions;
using Newtonsoft.Json;

namespace jalneLio.Service.Contracts.Data.Push
{
    [DataContract]
    public class GuestMagnetCardChangedNotificationPushData : CommonTransactionPushDataDto
    {
        [JsonProperty("magnetCardId")]
        [DataMember]
        public Guid MagnetCardId { get; set; }

        [JsonProperty("number")]
        [DataMember]
        public string Number { get; set; }

        [JsonProperty("track")]
        [DataMember]
        public string Track { get; set; }

        /// <summary>
        /// A removal is sent as this same payload type with the flag set to true, not as a separate
        /// message.
        /// </summary>
        [JsonProperty("isDeleted")]
        [DataMember]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Shared values come first and card-specific values last. The base gets the shared ones
        /// reordered, so arguments of the same type must be matched by name.
        /// </summary>
        public GuestMagnetCardChangedNotificationPushData(Guid id,
                                                          Guid organizationId,
                                                          Guid? uocId,
                                                          GuestSubscriptionTypes notificationType,
                                                          Guid customerId,
                                                          string transactionType,
                                                          string subscriptionPassword,
                                                          string changedOn,
                                                          Guid magnetCardId, 
                                                          string number,
                                                          string track,
                                                          bool isDeleted) : base(organizationId,
                                                                                 uocId,
                                                                                 customerId,
                                                                                 notificationType.ToString(),
                                                                                 transactionType,
                                                                                 changedOn,
                                                                                 subscriptionPassword)
        {
            // Runs after the base constructor, overriding its Guid.NewGuid value with the caller's
            // id.
            Id = id;

            MagnetCardId = magnetCardId;
            Number = number;
            Track = track;
            IsDeleted = isDeleted;
        }
    }
}
