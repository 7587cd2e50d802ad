/*
 * Trace of one marketing campaign by id and name, holding its binding traces in the list handed to
 * the constructor, which is stored without copying.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.LoyaltyTrace
{
  [DataContract]
  public sealed class MarketingCampaignTrace
  {
    public MarketingCampaignTrace(Guid id, string name, IList<BindingTrace> bindings)
    {
      Id = id;
      Name = name;
      Bindings = bindings;
    }
    
    [DataMember(Name = "id")]
    public Guid Id { get; set; }
    
    [DataMember(Name = "name")]
    public string Name { get; set; }
    
    [DataMember(Name = "bindings")]
    public IList<BindingTrace> Bindings { get; set; }
  }
}
