/*
 * Describes the same restriction row as DeliveryRestrictionItem, with the same member names. The
 * difference is that a required string crmId replaces the organization Guid.
 * DeliveryRestrictionsInfo holds a list of these.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliverySettings.DeliveryRestrictions
{
    [DataContract]
    public class DeliveryRestrictionItemInfo
    {
        [DataMember(Name = "minSum", IsRequired = false)]
        public decimal? MinSum { get; set; }

        /// <summary>
        /// Optional but not nullable, so an absent terminal id reads as Guid.Empty.
        /// </summary>
        [DataMember(Name = "deliveryTerminalId", IsRequired = false)]
        public Guid DeliveryTerminalId { get; set; }

        /// <summary>
        /// Required member, but as a reference type it can still carry null when sent explicitly.
        /// </summary>
        [DataMember(Name = "crmId", IsRequired = true)]
        public string CrmId { get; set; }

        [DataMember(Name = "zone", IsRequired = false)]
        public string Zone { get; set; }

        [DataMember(Name = "weekMap", IsRequired = true)]
        public int WeekMap { get; set; }

        [DataMember(Name = "from", IsRequired = false)]
        public int? From { get; set; }

        [DataMember(Name = "to", IsRequired = false)]
        public int? To { get; set; }

        [DataMember(Name = "priority", IsRequired = true)]
        public int Priority { get; set; }

        [DataMember(Name = "deliveryDurationInMinutes", IsRequired = true)]
        public long DeliveryDurationInMinutes { get; set; }
    }
}
