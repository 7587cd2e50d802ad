/*
 * In-process pairing of a MarketingCampaign with its action-condition bindings; it carries no
 * serializer attributes, and both properties are get-only, set once in the constructor.
 */
using System.Collections.Generic;

namespace jalneLio.Service.Contracts.Data.MarketingCampaign
{
  public class MarketingCampaignWithBindings
  {
    public MarketingCampaignWithBindings(MarketingCampaign marketingCampaign,
      List<MarketingCampaignActionConditionBinding> bindings)
    {
      MarketingCampaign = marketingCampaign;
      Bindings = bindings;
    }

    public MarketingCampaign MarketingCampaign { get; }
    
    public List<MarketingCampaignActionConditionBinding> Bindings { get; }
  }
}
