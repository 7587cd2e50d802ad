/*
 * Holds the fields shared by delivery order requests: the organization and delivery terminal the
 * request targets, the order itself, and loyalty inputs such as coupon, referrer, campaigns and
 * manual conditions. The organization can arrive under either the organization key or the obsolete
 * restaurantId key. The computed OrganizationId takes organization first and falls back to
 * restaurantId. It has no DataMember, so it is never written to the wire. For example, with
 * organization absent and restaurantId set, OrganizationId returns the restaurantId value.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliveryOrder
{
    [DataContract]
    public abstract class BaseDeliveryOrderRequest : IOrganizationRelatedRequest
    {
        /// <summary>
        /// Обязательно при запросе проведения
        /// </summary>
        [DataMember(IsRequired = false, Name = "restaurantId")]
        [Obsolete("Используйте Organization")]
        public string RestaurantId { get; set; }

        /// <summary>
        /// Takes precedence over RestaurantId when OrganizationId is read; only a null Organization
        /// falls back to it.
        /// </summary>
        [DataMember(IsRequired = false, Name = "organization")]
        public string Organization { get; set; }

        /// <summary>
        /// Обязательно при запросе проведения
        /// </summary>
        [DataMember(IsRequired = false, Name = "deliveryTerminalId")]
        public Guid? DeliveryTerminalId { get; set; }

        [DataMember(Name = "order", IsRequired = false)]
        public DeliveryOrder Order { get; set; }

        /// <summary>
        /// Код купона Rms
        /// </summary>
        [DataMember(IsRequired = false, Name="coupon")]
        public string Coupon { get; set; }

        [DataMember(IsRequired = false, Name="referrerId")]
        public Guid? ReferrerId { get; set; }

        [DataMember(IsRequired = false, Name="availablePaymentMarketingCampaignIds")]
        public Guid[] AvailablePaymentMarketingCampaignIds { get; set; }

        [DataMember(IsRequired = false, Name="applicableManualConditions")]
        public Guid[] ApplicableManualConditions { get; set; }

        [DataMember(IsRequired = false, Name="customData")]
        public string CustomData { get; set; }

        [DataMember(IsRequired = false, Name="emailForFailedOrderInfo")]
        public string EmailForFailedOrderInfo { get; set; }

        /// <summary>
        /// IsLoyaltyTraceEnabled and IsAggregator are non-nullable bools, so an omitted key reads
        /// as false.
        /// </summary>
        [DataMember(IsRequired = false, Name="isLoyaltyTraceEnabled")]
        public bool IsLoyaltyTraceEnabled { get; set; }

        [DataMember(IsRequired = false, Name="sourceKey")]
        public string SourceKey { get; set; }

        [DataMember(IsRequired = false, Name="isAggregator")]
        public bool IsAggregator { get; set; }

        /// <summary>
        /// Id из 6 системы
        /// </summary>
        public string OrganizationId => Organization ?? RestaurantId;
    }
}
