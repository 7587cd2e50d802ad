using System;

namespace midaRex.Pos.Common.Services
{
    /// <summary>
    /// Result of a POS settings update. Each change that PosSettingsService reports carries the
    /// actions it requires, which QuarimexPosConfigurationService checks.
    /// </summary>
    [Flags]
    public enum UpdateSettingsStatus
    {
        None = 0,

        /// <summary>The sync client must be rebuilt for the new main host or credentials, then
        /// commands and a synchronization requested.</summary>
        MasterDomain = 1,

        /// <summary>The RabbitMQ connection must be reset.</summary>
        MqConnectionChanged = 2,

        PosRestartRequired = 4,

        /// <summary>The stored orders belong to no settings and are removed.</summary>
        CleanOrders = 8,

        /// <summary>The database belongs to another main host or login and must be recreated.</summary>
        CleanDbNeeded = 16,

        PasswordChanged = 32 | MasterDomain,

        /// <summary>The settings are stored for the first time.</summary>
        IsBlank = 64 | CleanOrders,

        Updated = 128 | MasterDomain,

        MqConnectionSettingsChanged = 256 | MqConnectionChanged,

        HostOrLoginChanged = 512 | CleanDbNeeded,

        NoChange = 1024,
    }
}
