/*
 * Trace of one program by name with its campaign traces; the constructor parameter
 * marketingCampaignTraces is stored as MarketingCampaigns and serialized under
 * "marketingCampaigns".
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.LoyaltyTrace
{
  [DataContract]
  public sealed class ProgramTrace
  {
    public ProgramTrace(string name, IList<MarketingCampaignTrace> marketingCampaignTraces)
    {
      Name = name;
      MarketingCampaigns = marketingCampaignTraces;
    }
    
    [DataMember(Name = "name")]
    public string Name { get; set; }
    
    [DataMember(Name = "marketingCampaigns")]
    public IList<MarketingCampaignTrace> MarketingCampaigns { get; set; }
  }
}
