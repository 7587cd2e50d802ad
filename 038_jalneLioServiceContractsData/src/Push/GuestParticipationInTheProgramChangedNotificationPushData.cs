/*
 * Carries a push notification that a guest's participation in a program changed. It holds the
 * program id and whether the guest was excluded, alongside the common transaction data from the
 * base constructor.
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
    public class GuestParticipationInTheProgramChangedNotificationPushData : CommonTransactionPushDataDto
    {
        [DataMember]
        [JsonProperty("programId")]
        public Guid ProgramId { get; set; }

        [DataMember] 
        [JsonProperty("isExcluded")] 
        public bool IsExcluded { get; set; }

        /// <summary>
        /// Id is set after the base constructor runs; the base receives the notification type as
        /// its enum name string.
        /// </summary>
        public GuestParticipationInTheProgramChangedNotificationPushData(Guid id, Guid organizationId, 
            Guid? uocId, GuestSubscriptionNotificationTypes notificationType, Guid customerId, 
            string transactionType, string subscriptionPassword, 
            string changedOn, Guid programId, bool isExcluded)
            : base(organizationId, uocId, customerId, notificationType.ToString(), transactionType, changedOn, subscriptionPassword)
        {
            Id = id;
            ProgramId = programId;
            IsExcluded = isExcluded;
        }
    }
#pragma warning restore CS1591
}
