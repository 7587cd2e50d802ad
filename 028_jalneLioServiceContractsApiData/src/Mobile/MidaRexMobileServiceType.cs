using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
    /// <summary>
    /// Service kind of the mobile app; values as in jalneLio.Service.Contracts.Data.Mobile.MidaRexMobileServiceType.
    /// </summary>
    [DataContract]
    [Flags]
    public enum MidaRexMobileServiceType
    {
        [EnumMember]
        TableService = 0,

        [EnumMember]
        FastFood = 1,

        [EnumMember]
        FastFoodAndTableService = 2
    }
}
