/*
 * Pairs a campaign with its bindings in getter-only properties. Both references are fixed at
 * construction, but the list itself stays mutable. Unlike the types it wraps, it has no data
 * contract attributes.
 */
#pragma warning disable 1591

namespace jalneLio.Service.Contracts.Data.MarketingCampaign
{
    using System.Collections.Generic;

    public class MarketingCampaignWithBindings
    {
        public MarketingCampaignWithBindings(MarketingCampaign marketingCampaign, List<MarketingCampaignActionConditionBinding> bindings)
        {
            this.MarketingCampaign = marketingCampaign;
            this.Bindings = bindings;
        }

        public MarketingCampaign MarketingCampaign { get; }

        public List<MarketingCampaignActionConditionBinding> Bindings { get; }
    }
}
