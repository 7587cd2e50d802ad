/*
 * Push payload for a guest notification that carries a sender, a phone number and a message text
 * on top of the common transaction fields. The constructor passes the shared fields to
 * CommonTransactionPushDataDto and turns the subscription type enum into its name string. The body
 * then replaces the identifier the base generated with the caller's id and copies the three
 * message fields.
 */
using jalneLio.Service.Contracts.Data.Guests.NotificationSubscriptions;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Push
{
    /// <summary>
    /// Marked for DataContract serialization and, through JsonProperty, for Newtonsoft.Json with
    /// lower-case keys.
    /// </summary>
    [DataContract]
    public class GuestActionNotificationRequestPushData : CommonTransactionPushDataDto
    {
        [JsonProperty("sender")]
        [DataMember]
        public string Sender { get; set; }

        [JsonProperty("phone")]
        [DataMember]
        public string Phone { get; set; }

        [JsonProperty("text")]
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// The parameter order differs from the base constructor, because changedOn comes before
        /// notificationType here. Match arguments by name when editing callers.
        /// </summary>
        public GuestActionNotificationRequestPushData(Guid id,
                                                      Guid organizationId,
                                                      Guid? uocId,
                                                      Guid customerId,
                                                      string sender,
                                                      string phone,
                                                      string text,
                                                      string subscriptionPassword,
                                                      string changedOn,
                                                      GuestSubscriptionTypes notificationType,
                                                      string transactionType) : base(organizationId,
                                                                                     uocId,
                                                                                     customerId,
                                                                                     notificationType.ToString(),
                                                                                     transactionType,
                                                                                     changedOn,
                                                                                     subscriptionPassword)
        {
            // Runs after the base constructor, so the caller's id replaces the Guid.NewGuid value
            // stored there.
            Id = id;
            Sender = sender;
            Phone = phone;
            Text = text;
        }
    }
}
