/*
 * Bundles notification requests under one organization id; nothing checks that each request's own
 * OrganizationId matches it.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace jalneLio.Service.Contracts.Data.Guests.NotificationSubscriptions
{
    [DataContract]
    public class GuestChangedSubscriptionNotificationRequestBatch
    {
        [DataMember]
        [JsonProperty("organizationId")]
        public Guid OrganizationId { get; set; }

        /// <summary>
        /// Typed as the base, but Json.NET serializes each element by its runtime type, so subclass
        /// members still appear.
        /// </summary>
        [DataMember]
        [JsonProperty("requests")]
        public GuestChangedSubscriptionNotificationRequest[] Requests { get; set; }
    }
}
