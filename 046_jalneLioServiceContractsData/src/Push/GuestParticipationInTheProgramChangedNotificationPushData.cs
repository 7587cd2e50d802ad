/*
 * Push payload reporting that a guest's participation in a program changed. It carries the program
 * identifier and an exclusion flag beside the common transaction fields. The constructor hands the
 * shared values to CommonTransactionPushDataDto, which stores the subscription type as its enum
 * name and assigns a random Id. The body then overwrites that Id with the given one.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data.Guests.NotificationSubscriptions;
using Newtonsoft.Json;

namespace jalneLio.Service.Contracts.Data.Push
{
    [DataContract]
    public class GuestParticipationInTheProgramChangedNotificationPushData : CommonTransactionPushDataDto
    {
        [JsonProperty("programId")]
        [DataMember]
        public Guid ProgramId { get; set; }

        /// <summary>
        /// Serialized as "isExcluded". The DataMember is not required, so a missing value
        /// deserializes as false.
        /// </summary>
        [JsonProperty("isExcluded")]
        [DataMember]
        public bool IsExcluded { get; set; }

        /// <summary>
        /// Arguments reach the base in a different order than they are declared here. Swapping
        /// string parameters such as changedOn and subscriptionPassword would still compile but
        /// would silently mislabel the fields.
        /// </summary>
        public GuestParticipationInTheProgramChangedNotificationPushData(Guid id,
                                                                         Guid organizationId,
                                                                         Guid? uocId,
                                                                         GuestSubscriptionTypes notificationType,
                                                                         Guid customerId,
                                                                         string transactionType,
                                                                         string subscriptionPassword,
                                                                         string changedOn,
                                                                         Guid programId,
                                                                         bool isExcluded) : base(organizationId,
                                                                                                   uocId,
                                                                                                   customerId,
                                                                                                   notificationType.ToString(),
                                                                                                   transactionType,
                                                                                                   changedOn,
                                                                                                   subscriptionPassword)
        {
            // Must follow the base call, which set a fresh random Id.
            Id = id;

            ProgramId = programId;
            IsExcluded = isExcluded;
        }
    }
}
