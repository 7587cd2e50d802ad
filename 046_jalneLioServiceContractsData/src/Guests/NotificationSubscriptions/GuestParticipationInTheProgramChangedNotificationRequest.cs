/*
 * Notification that a guest's participation in a program changed; it adds the program id and
 * whether the guest is excluded.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace jalneLio.Service.Contracts.Data.Guests.NotificationSubscriptions
{
    public class GuestParticipationInTheProgramChangedNotificationRequest : GuestChangedSubscriptionNotificationRequest
    {
        /// <summary>
        /// Base arguments go through positionally in the base order, and the two extra values
        /// follow at the end.
        /// </summary>
        public GuestParticipationInTheProgramChangedNotificationRequest(Guid organizationId, Guid? uocId, GuestSubscriptionTypes notificationType, Guid customerId, string transactionType, string subscriptionPassword, string changedOn, string url, string batchUrl, SenderType targetSenderType, Guid programId, bool isExcluded) : base(organizationId, uocId, notificationType, customerId, transactionType, subscriptionPassword, changedOn, url, batchUrl, targetSenderType)
        {
            ProgramId = programId;
            IsExcluded = isExcluded;
        }

        [DataMember]
        [JsonProperty("programId")]
		public Guid ProgramId { get; set; }

		[DataMember]
		[JsonProperty("isExcluded")]
		public bool IsExcluded { get; set; }
	}
}
