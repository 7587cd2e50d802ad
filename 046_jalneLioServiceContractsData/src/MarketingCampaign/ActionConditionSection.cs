/*
 * The condition sections an action can belong to, with Order at zero as the default.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.MarketingCampaign
{
    [DataContract]
    public enum ActionConditionSection
    {
        [EnumMember]
        Order = 0,
        
        [EnumMember]
        Periodic = 1,

        [EnumMember]
        Overdraft = 2,

        [EnumMember]
        WelcomeBonus = 3
    }
}
