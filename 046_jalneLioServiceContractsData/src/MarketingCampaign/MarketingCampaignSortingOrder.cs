/*
 * Sort orders for marketing campaigns, declared in a file-scoped namespace, with None as zero.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.MarketingCampaign;

[DataContract]
public enum MarketingCampaignSortingOrder
{
    [EnumMember]
    None = 0,
    [EnumMember]
    Distance = 1,
    [EnumMember]
    Wallets = 2,
    [EnumMember]
    Keywords = 3
}
