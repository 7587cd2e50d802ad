/*
 * Holds an organization's delivery restriction settings in response form: default durations,
 * minimum sum and from–to defaults, four useSame flags, and lists of DeliveryRestrictionItem rows
 * and DeliveryZone entries. Member names match DeliveryRestrictionsInfo, so both share one
 * serialized shape. They differ only in the nested item and zone types and in whether the
 * self-service duration is required.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliverySettings.DeliveryRestrictions
{
    [DataContract]
    public class DeliveryRestrictionsResponse
    {
        [DataMember(Name = "deliveryRegionsMapUrl", IsRequired = false)]
        public string DeliveryRegionsMapUrl { get; set; }

        [DataMember(Name = "defaultDeliveryDurationInMinutes", IsRequired = true)]
        public long DefaultDeliveryDurationInMinutes { get; set; }

        /// <summary>
        /// Required here, so deserialization fails when this member is missing, unlike in
        /// DeliveryRestrictionsInfo.
        /// </summary>
        [DataMember(Name = "defaultSelfServiceDurationInMinutes", IsRequired = true)]
        public long DefaultSelfServiceDurationInMinutes { get; set; }

        [DataMember(Name = "useSameDeliveryDuration", IsRequired = true)]
        public bool UseSameDeliveryDuration { get; set; }

        [DataMember(Name = "useSameMinSum", IsRequired = true)]
        public bool UseSameMinSum { get; set; }

        [DataMember(Name = "defaultMinSum", IsRequired = false)]
        public decimal? DefaultMinSum { get; set; }

        [DataMember(Name = "useSameWorkTimeInterval", IsRequired = true)]
        public bool UseSameWorkTimeInterval { get; set; }

        /// <summary>
        /// Nullable, so an absent default from or to stays null and can be told apart from a zero
        /// value.
        /// </summary>
        [DataMember(Name = "defaultFrom", IsRequired = false)]
        public int? DefaultFrom { get; set; }

        [DataMember(Name = "defaultTo", IsRequired = false)]
        public int? DefaultTo { get; set; }

        [DataMember(Name = "useSameRestrictionsOnAllWeek", IsRequired = true)]
        public bool UseSameRestrictionsOnAllWeek { get; set; }

        /// <summary>
        /// Each row carries its own organization Guid, which is required on every item.
        /// </summary>
        [DataMember(Name = "restrictions", IsRequired = true)]
        public List<DeliveryRestrictionItem> Restrictions { get; set; }

        [DataMember(Name = "deliveryZones", IsRequired = true)]
        public List<DeliveryZone> DeliveryZones { get; set; } 
    }
}
