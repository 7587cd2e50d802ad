/*
 * Compact view of a marketing campaign with its id, name and two separately held activity flags,
 * IsActive and IsActiveByDates, all required by both serializers.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.MarketingCampaign
{
  [DataContract]
  [ProtoContract]
  public class MarketingCampaignShort
  {
    [DataMember(IsRequired = true)]
    [ProtoMember(1, IsRequired = true)]
    public Guid Id { get; set; }
    
    [DataMember(IsRequired = true)]
    [ProtoMember(2, IsRequired = true)]
    public string Name { get; set; }
    
    [DataMember(IsRequired = true)]
    [ProtoMember(3, IsRequired = true)]
    public bool IsActive { get; set; }
    
    [DataMember(IsRequired = true)]
    [ProtoMember(4, IsRequired = true)]
    public bool IsActiveByDates { get; set; }
  }
}
