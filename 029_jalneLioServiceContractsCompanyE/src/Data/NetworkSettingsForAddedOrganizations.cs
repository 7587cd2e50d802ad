using System;

namespace jalneLio.Service.Contracts.CompanyExport.Data
{
    /// <summary>
    /// Settings a network gives the organizations added to it (LocalOnly and TransportAndLocal);
    /// ForcedSync makes them synchronize at once.
    /// </summary>
    [Flags]
    public enum NetworkSettingsForAddedOrganizations
    {
        None = 0,
        ForcedSync = 0x1
    }
}
