/*
 * Settings payload listing action and condition settings, along with an optional wallet id and an
 * exchange-rate flag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.MarketingCampaign
{
  [DataContract]
  [ProtoContract]
  public sealed class MarketingCampaignSettingsInfoForUi
  {
    /// <summary>
    /// Protobuf tags do not follow declaration order: the lists are 1 and 2 and these scalars 3 and
    /// 4. Renumbering breaks messages from peers that use the old numbers.
    /// </summary>
    [DataMember(IsRequired = true)]
    [ProtoMember(3, IsRequired = true)]
    public Guid? WalletId { get; set; }

    [DataMember(IsRequired = true)]
    [ProtoMember(4, IsRequired = true)]
    public bool IsExchangeRateEnabled { get; set; }

    /// <summary>
    /// Both lists start empty, so a fresh instance exposes no null here unless a caller assigns
    /// one.
    /// </summary>
    [DataMember(IsRequired = true)]
    [ProtoMember(1, IsRequired = true)]
    public List<MarketingCampaignSetting> ActionSettings { get; set; } = new List<MarketingCampaignSetting>();

    [DataMember(IsRequired = true)]
    [ProtoMember(2, IsRequired = true)]
    public List<MarketingCampaignSetting> ConditionSettings { get; set; } = new List<MarketingCampaignSetting>();
  }
}
