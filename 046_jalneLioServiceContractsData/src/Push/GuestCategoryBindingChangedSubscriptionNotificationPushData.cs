/*
 * Push payload reporting that a guest's category binding changed, carrying the category identifier
 * on top of the common transaction fields. The constructor passes the shared fields to
 * CommonTransactionPushDataDto, with the subscription type enum turned into its name. The body
 * then overwrites the generated Id with the supplied one and writes the same category id into two
 * properties.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data.Guests.NotificationSubscriptions;
using Newtonsoft.Json;

namespace jalneLio.Service.Contracts.Data.Push
{
    [DataContract]
    public class GuestCategoryBindingChangedSubscriptionNotificationPushData : CommonTransactionPushDataDto
    {
        /// <summary>
        /// This JSON key begins with a Cyrillic letter, so it is a different key from "categoryId"
        /// below. Both keys appear in the serialized output.
        /// </summary>
        [JsonProperty("сategoryId")]
        [Obsolete("Current field contains Cyrillic 'с', use CategoryId field instead.")]
        [DataMember]
        public Guid CategoryIdObsolete { get; set; }

        /// <summary>
        /// The key spelled with Latin letters, which consumers read in place of the obsolete one.
        /// </summary>
        [JsonProperty("categoryId")]
        [DataMember]
        public Guid CategoryId { get; set; }

        /// <summary>
        /// Here notificationType comes fourth and subscriptionPassword comes before changedOn. The
        /// base receives them in its own order.
        /// </summary>
        public GuestCategoryBindingChangedSubscriptionNotificationPushData(Guid id,
                                                                           Guid organizationId,
                                                                           Guid? uocId,
                                                                           GuestSubscriptionTypes notificationType,
                                                                           Guid customerId,
                                                                           string transactionType,
                                                                           string subscriptionPassword,
                                                                           string changedOn,
                                                                           Guid categoryId) : base(organizationId,
                                                                                                   uocId,
                                                                                                   customerId,
                                                                                                   notificationType.ToString(),
                                                                                                   transactionType,
                                                                                                   changedOn,
                                                                                                   subscriptionPassword)
        {
            // Assigned after the base constructor, replacing its random Id.
            Id = id;
            CategoryId = categoryId;
            // Both properties get the same value, so a reader of either JSON key sees the
            // category.
            CategoryIdObsolete = categoryId;
        }
    }
}
