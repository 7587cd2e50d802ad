/*
 * Category binding change notification that passes every base argument through unchanged and adds
 * the category id.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace jalneLio.Service.Contracts.Data.Guests.NotificationSubscriptions
{
	[DataContract]
	public class GuestCategoryBindingChangedSubscriptionNotificationRequest : GuestChangedSubscriptionNotificationRequest
	{
		/// <summary>
		/// Parameter order mirrors the base constructor, with categoryId appended last.
		/// </summary>
		public GuestCategoryBindingChangedSubscriptionNotificationRequest (
			Guid organizationId,
			Guid? uocId,
			GuestSubscriptionTypes notificationType,
			Guid customerId,
			string transactionType,
			string subscriptionPassword,
			string changedOn,
			string url,
			string batchUrl,
			SenderType targetSenderType,
            Guid categoryId
		) : base(
			organizationId: organizationId,
			uocId: uocId,
			notificationType: notificationType,
			customerId: customerId,
			transactionType: transactionType,
			subscriptionPassword: subscriptionPassword,
			changedOn: changedOn,
			url: url,
			batchUrl: batchUrl,
			targetSenderType: targetSenderType)
		{

            // Both properties get the same value, so JSON consumers reading either key see the id;
            // later assignments through the public setters do not keep them in step.
            CategoryId = categoryId;
            CategoryIdObsolete = categoryId;
		}

        [Obsolete("Current field contains Cyrillic 'с', use CategoryId field instead.")]
        [DataMember]
        [JsonProperty("сategoryId")]
        public Guid CategoryIdObsolete { get; set; }

        [DataMember]
        [JsonProperty("categoryId")]
        public Guid CategoryId { get; set; }
	}
}
