using System.Collections.Generic;

namespace LoyaltyProgramEngine.Context
{
    /// <summary>
    /// A context that runs the bindings of several marketing campaigns at once and knows which of
    /// them have worked.
    /// </summary>
    public interface IMultiCampaignsContext
    {
        IList<MarketingCampaignInfo> WorkedMarketingCampaigns { get; }
    }
}
