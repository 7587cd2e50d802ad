/*
 * Holds a required name, description and type name for one campaign item, all three needed in
 * incoming data.
 */
#pragma warning disable 1591

namespace jalneLio.Service.Contracts.Data.MarketingCampaign
{
    using System.Runtime.Serialization;

    [DataContract]
    public class MarketingCampaignItemDescription
    {
        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public string Description { get; set; }

        [DataMember(IsRequired = true)]
        public string TypeName { get; set; }
    }
}
