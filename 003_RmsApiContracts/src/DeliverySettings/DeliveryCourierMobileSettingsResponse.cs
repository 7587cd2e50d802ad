/*
 * Carries an organization's courier mobile settings as a data contract. Each property is bound to
 * the serialized member name given in its DataMember attribute.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliverySettings
{
    [DataContract]
    public class DeliveryCourierMobileSettingsResponse
    {
        [DataMember(Name = "organizationId", IsRequired = true)]
        public Guid OrganizationId { get; set; }

        [DataMember(Name = "isValidateCourierLocationOnCompleteDelivery", IsRequired = true)]
        public bool IsValidateCourierLocationOnCompleteDelivery { get; set; }

        /// <summary>
        /// Required but nullable: the member must be present when deserializing, yet its value may
        /// be null.
        /// </summary>
        [DataMember(Name = "rangeAroundAddressForCompleteDelivery", IsRequired = true)]
        public decimal? RangeAroundAddressForCompleteDelivery { get; set; }

        [DataMember(Name = "showAlertTimerInMobile", IsRequired = false)]
        public bool ShowAlertTimerInMobile { get; set; }

        /// <summary>
        /// Optional and nullable, so an absent member leaves it null rather than zero.
        /// </summary>
        [DataMember(Name = "updateFrequency", IsRequired = false)]
        public int? UpdateFrequency { get; set; }
    }
}
