/*
 * Describes one delivery restriction row for an organization: an optional minimum sum, terminal
 * and zone, a week map, an optional from–to pair, a priority and a delivery duration in minutes.
 * DeliveryRestrictionsResponse holds a list of these.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliverySettings.DeliveryRestrictions
{
    [DataContract]
    public class DeliveryRestrictionItem
    {
        [DataMember(Name = "minSum", IsRequired = false)]
        public decimal? MinSum { get; set; }

        /// <summary>
        /// Optional but not nullable, so a missing member deserializes as Guid.Empty instead of
        /// null.
        /// </summary>
        [DataMember(Name = "deliveryTerminalId", IsRequired = false)]
        public Guid DeliveryTerminalId { get; set; }

        [DataMember(Name = "organizationId", IsRequired = true)]
        public Guid OrganizationId { get; set; }

        [DataMember(Name = "zone", IsRequired = false)]
        public string Zone { get; set; }

        [DataMember(Name = "weekMap", IsRequired = true)]
        public int WeekMap { get; set; }

        /// <summary>
        /// From and To are nullable, so either end can be absent independently of the other.
        /// </summary>
        [DataMember(Name = "from", IsRequired = false)]
        public int? From { get; set; }

        [DataMember(Name = "to", IsRequired = false)]
        public int? To { get; set; }

        [DataMember(Name = "priority", IsRequired = true)]
        public int Priority { get; set; }

        /// <summary>
        /// Required and held as a long, matching the long default durations on
        /// DeliveryRestrictionsResponse.
        /// </summary>
        [DataMember(Name = "deliveryDurationInMinutes", IsRequired = true)]
        public long DeliveryDurationInMinutes { get; set; }
    }
}
