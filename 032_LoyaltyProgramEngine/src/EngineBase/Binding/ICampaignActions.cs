using System.Collections.Generic;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.EngineBase.Binding
{
    /// <summary>
    /// The actions of one binding together with the campaign they belong to.
    /// </summary>
    public interface ICampaignActions<TAction>
    {
        MarketingCampaignInfo CampaignInfo { get; }

        IList<TAction> Actions { get; }
    }
}
