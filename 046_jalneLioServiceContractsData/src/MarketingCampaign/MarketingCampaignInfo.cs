/*
 * Summary view of a campaign: activity flags, period, origin ids, user-facing text and image, a
 * stored flag and a short URL. Every member is marked required, so each must appear in incoming
 * data, including the nullable ones, which may carry null.
 */
#pragma warning disable 1591

namespace jalneLio.Service.Contracts.Data.MarketingCampaign
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class MarketingCampaignInfo
    {
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        public bool IsActive { get; set; }

        [DataMember(IsRequired = true)]
        public bool IsActiveByDates { get; set; }

        [DataMember(IsRequired = true)]
        public DateTime PeriodFrom { get; set; }
        
        /// <summary>
        /// Unlike MarketingCampaign, this type has no Name or Description members, only the
        /// user-facing ones.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DateTime? PeriodTo { get; set; }

        [DataMember(IsRequired = true)]
        public Guid? OriginNetworkId { get; set; }

        [DataMember(IsRequired = true)]
        public Guid? OriginOrganizationId { get; set; }

        [DataMember(IsRequired = true)]
        public string DescriptionForUsers { get; set; }

        [DataMember(IsRequired = true)]
        public string NameForUserText { get; set; }

        [DataMember(IsRequired = true)]
        public string ImageUrl { get; set; }

        [DataMember(IsRequired = true)]
        public bool IsStored { get; set; }

        [DataMember(IsRequired = true)]
        public string ShortUrl { get; set; }
    }
}
