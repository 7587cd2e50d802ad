/*
 * Describes a marketing campaign for transfer: identity, activity flags, validity period, origin
 * network or organization, user-facing texts and image, and a BraratroWebPromotionType value. The
 * first eight members must be present in incoming data, and the rest may be left out.
 */
#pragma warning disable 1591

namespace jalneLio.Service.Contracts.Data.MarketingCampaign
{
    using System;
    using System.Runtime.Serialization;

    using jalneLio.Service.Contracts.Front.Data;

    [DataContract]
    public class MarketingCampaign
    {
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        public bool CanHoldMoney { get; set; }

        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public bool IsActive { get; set; }

        /// <summary>
        /// IsActive and IsActiveByDates are separate flags; nothing here derives one from the other
        /// or from the period.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool IsActiveByDates { get; set; }

        [DataMember(IsRequired = true)]
        public string Description { get; set; }

        [DataMember(IsRequired = true)]
        public DateTime PeriodFrom { get; set; }
        
        /// <summary>
        /// PeriodTo is nullable yet required, so the member must appear in incoming data but may
        /// carry null.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DateTime? PeriodTo { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? OriginNetworkId { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? OriginOrganizationId { get; set; }

        [DataMember(IsRequired = false)]
        public string DescriptionForUsers { get; set; }

        [DataMember(IsRequired = false)]
        public string NameForUser { get; set; }

        /// <summary>
        /// The three user-name variants are stored side by side, with nothing here linking them.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string NameForUserText { get; set; }

        [DataMember(IsRequired = false)]
        public string NameForUserHtml { get; set; }

        [DataMember(IsRequired = false)]
        public string ImageUrl { get; set; }

        [DataMember(IsRequired = false)]
        public BraratroWebPromotionType BraratroWebPromotionType { get; set; }
    }
}
