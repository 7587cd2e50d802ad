/*
 * Groups MarketingCampaignTrace entries under a program name, forming the level between
 * LoyaltyTraceCalculation and the per-campaign traces.
 */
namespace jalneLio.Service.Contracts.Data.LoyaltyTrace
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public sealed class ProgramTrace
    {
        /// <summary>
        /// The parameter fills MarketingCampaigns, which is sent as marketingCampaigns.
        /// </summary>
        public ProgramTrace(string name, IList<MarketingCampaignTrace> marketingCampaignTraces)
        {
            this.Name = name;
            this.MarketingCampaigns = marketingCampaignTraces;
        }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "marketingCampaigns")]
        public IList<MarketingCampaignTrace> MarketingCampaigns { get; set; }
    }
}
