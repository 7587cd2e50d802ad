/*
 * Holds the same courier mobile settings as DeliveryCourierMobileSettingsResponse, minus the
 * organization id. The four shared properties keep identical member names, so they serialize to
 * matching fields.
 */
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliverySettings
{
    [DataContract]
    public class DeliveryCourierMobileSettingsResponseDto
    {
        [DataMember(Name = "isValidateCourierLocationOnCompleteDelivery", IsRequired = true)]
        public bool IsValidateCourierLocationOnCompleteDelivery { get; set; }

        [DataMember(Name = "rangeAroundAddressForCompleteDelivery", IsRequired = true)]
        public decimal? RangeAroundAddressForCompleteDelivery { get; set; }

        /// <summary>
        /// Optional and not nullable, so an absent member reads as false.
        /// </summary>
        [DataMember(Name = "showAlertTimerInMobile", IsRequired = false)]
        public bool ShowAlertTimerInMobile { get; set; }

        [DataMember(Name = "updateFrequency", IsRequired = false)]
        public int? UpdateFrequency { get; set; }
    }
}
