/*
 * Carries a main and a small image link as optional DataContract members that stay null when
 * absent.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Settings
{
    [DataContract]
    public sealed class MarketingCampaignImageParams
    {
        [DataMember(IsRequired = false)]
        public string ImageUrl { get; set; }

        [DataMember(IsRequired = false)]
        public string SmallImageUrl { get; set; }
    }
}
