/*
 * Flags for permissions, one bit each, from ViewReports at bit 0 to ViewAndEditApiLogins at bit
 * 11.
 */
using System;

namespace jalneLio.Common.Enums
{
    [Flags]
    public enum DaldeZaPermissions
    {
        None = 0,
        ViewReports = 1 << 0,
        Guests = 1 << 1,
        CreateAndEditUsers = 1 << 2,
        PerformManualGuestsOperations = 1 << 3,
        EditSettings = 1 << 4,
        WorkWithSubscriptions = 1 << 5,
        WorkWithMarketingCampaigns = 1 << 6,
        GetEffectivenessSubscription = 1 << 7,
        WorkWithApplicationMarket = 1 << 8,
        ManageApplicationList = 1 << 9,
        EditSmsProviderSettingsAsPartner = 1 << 10,
        ViewAndEditApiLogins = 1 << 11,
        /// <summary>
        /// (1 &lt;&lt; 12) - 1 = 4095 sets bits 0 to 11; a permission added at bit 12 would fall
        /// outside All unless this shift changes.
        /// </summary>
        All = (1 << 12) - 1
    }
}
