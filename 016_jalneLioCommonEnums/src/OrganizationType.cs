using System.Runtime.Serialization;

namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Kind of business of an organization; values as in jalneLio.Service.Contracts.Data.OrganizationType.
    /// </summary>
    [DataContract]
    public enum OrganizationType
    {
        [EnumMember]
        Unknown = 0,

        [EnumMember]
        Restaurant = 1,

        [EnumMember]
        Shop = 2,

        [EnumMember]
        TravelAgency = 3,

        [EnumMember]
        BeautySalon = 4
    }
}
