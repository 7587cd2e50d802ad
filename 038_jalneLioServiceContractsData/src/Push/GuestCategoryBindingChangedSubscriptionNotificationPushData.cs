/*
 * Carries a push notification that a guest's category binding changed. It adds the category, order
 * number, delivery flag and terminal group to the common transaction data that the base
 * constructor builds. Each property is written under the JSON key named in its attribute.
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
    public class GuestCategoryBindingChangedSubscriptionNotificationPushData : CommonTransactionPushDataDto
    {
        /// <summary>
        /// Marked obsolete but still serialized under its own key. The constructor fills it with
        /// the same value as CategoryId, so readers of either key get the category id.
        /// </summary>
        [DataMember]
        [JsonProperty("сategoryId")]
        [Obsolete("Current field contains Cyrillic 'с', use CategoryId field instead.")]
        public Guid CategoryIdObsolete { get; set; }
        [DataMember]
        [JsonProperty("categoryId")]
        public Guid CategoryId { get; set; }

        [DataMember]
        [JsonProperty("orderNumber")]
        public int? OrderNumber { get; set; }

        [DataMember]
        [JsonProperty("isDelivery")]
        public bool? IsDelivery { get; set; }

        [DataMember]
        [JsonProperty("terminalGroupId")]
        public Guid? TerminalGroupId { get; set; }

        /// <summary>
        /// The notification type enum reaches the base as its name string. Id is not a base
        /// constructor argument, so it is set in the body.
        /// </summary>
        public GuestCategoryBindingChangedSubscriptionNotificationPushData(Guid id, Guid organizationId,
            Guid? uocId, GuestSubscriptionNotificationTypes notificationType, 
            Guid customerId, string transactionType, string subscriptionPassword,
            string changedOn, Guid categoryId, 
            int? orderNumber, bool? isDelivery, Guid? terminalGroupId)
            : base(organizationId, uocId, customerId, notificationType.ToString(), transactionType, changedOn, subscriptionPassword)
        {
            Id = id;
            CategoryId = categoryId;
            CategoryIdObsolete = categoryId;
            OrderNumber = orderNumber;
            IsDelivery = isDelivery;
            TerminalGroupId = terminalGroupId;
        }
    }
#pragma warning restore CS1591
}
