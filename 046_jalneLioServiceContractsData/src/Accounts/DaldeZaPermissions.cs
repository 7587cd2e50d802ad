using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    /// <summary>
    /// Braratro.Biz permissions list
    /// </summary>
    [DataContract]
    [Flags]
    public enum DaldeZaPermissions
    {
        [EnumMember]
        None = 0x0,

        /// <summary>
        /// View reports permission
        /// </summary>
        [EnumMember]
        ViewReports = 0x1,
        
        /// <summary>
        /// Access to guests
        /// </summary>
        [EnumMember]
        Guests = 0x2,

        /// <summary>
        /// Create users
        /// </summary>
        [EnumMember]
        CreateAndEditUsers = 0x4,

        /// <summary>
        /// Perform manual guests operation
        /// </summary>
        [EnumMember]
        PerformManualGuestsOperations = 0x8,

        /// <summary>
        /// Edit settings
        /// </summary>
        [EnumMember]
        EditSettings = 0x10,

        [EnumMember]
        WorkWithSubscriptions = 0x20,

        [EnumMember]
        WorkWithMarketingCampaigns = 0x40,

        [EnumMember]
        GetEffectivenessSubscription = 0x80,

        [EnumMember]
        WorkWithApplicationMarket = 0x100, //256

        [EnumMember]
        ManageApplicationList = 0x200, //512

        /// <summary>
        /// This bit and ViewAndEditApiLogins have no property in
        /// DaldeZaUserSiteLevelPermissions, so its mapping methods never carry them.
        /// </summary>
        [EnumMember]
        EditSmsProviderSettingsAsPartner = 0x400, //1024

        [EnumMember]
        ViewAndEditApiLogins = 0x800, //2048
        
        /// <summary>
        /// 0xfff is bits 0x1 through 0x800 together. A permission added at 0x1000 falls outside All
        /// unless All is widened.
        /// </summary>
        [EnumMember]
        All = 0xfff, // 4095
    }
}
