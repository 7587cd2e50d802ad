/*
 * Groups an organization's delivery restriction settings: a map link, default durations, a default
 * minimum sum and from–to values, four useSame flags, and lists of DeliveryRestrictionItemInfo
 * rows and DeliveryZoneInfo zones. It mirrors DeliveryRestrictionsResponse member for member.
 * Unlike it, it uses the crmId-keyed Info types and leaves defaultSelfServiceDurationInMinutes
 * optional.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliverySettings.DeliveryRestrictions
{
    [DataContract]
    public class DeliveryRestrictionsInfo
    {
        [DataMember(Name = "deliveryRegionsMapUrl", IsRequired = false)]
        public string DeliveryRegionsMapUrl { get; set; }

        [DataMember(Name = "defaultDeliveryDurationInMinutes", IsRequired = true)]
        public long DefaultDeliveryDurationInMinutes { get; set; }

        /// <summary>
        /// Optional here, though required in DeliveryRestrictionsResponse; a missing member leaves
        /// it at 0.
        /// </summary>
        [DataMember(Name = "defaultSelfServiceDurationInMinutes", IsRequired = false)]
        public long DefaultSelfServiceDurationInMinutes { get; set; }

        [DataMember(Name = "useSameDeliveryDuration", IsRequired = true)]
        public bool UseSameDeliveryDuration { get; set; }

        [DataMember(Name = "useSameMinSum", IsRequired = true)]
        public bool UseSameMinSum { get; set; }

        [DataMember(Name = "defaultMinSum", IsRequired = false)]
        public decimal? DefaultMinSum { get; set; }

        [DataMember(Name = "useSameWorkTimeInterval", IsRequired = true)]
        public bool UseSameWorkTimeInterval { get; set; }

        [DataMember(Name = "defaultFrom", IsRequired = false)]
        public int? DefaultFrom { get; set; }

        [DataMember(Name = "defaultTo", IsRequired = false)]
        public int? DefaultTo { get; set; }

        [DataMember(Name = "useSameRestrictionsOnAllWeek", IsRequired = true)]
        public bool UseSameRestrictionsOnAllWeek { get; set; }

        /// <summary>
        /// The member is required, but the list itself may still be null or empty. Each row carries
        /// a crmId rather than an organization Guid.
        /// </summary>
        [DataMember(Name = "restrictions", IsRequired = true)]
        public List<DeliveryRestrictionItemInfo> Restrictions { get; set; }

        [DataMember(Name = "deliveryZones", IsRequired = true)]
        public List<DeliveryZoneInfo> DeliveryZones { get; set; }
    }
}
