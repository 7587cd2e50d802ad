using System;

namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Flags: SmsOnly | PushOnly gives 3, meaning both channels.
    /// </summary>
    [Flags]
    public enum WalletNotificationType
    {
        None = 0,
        SmsOnly = 1,
        PushOnly = 2,

        // Name used by jalneLio.Domain.
        Nothing = None
    }
}
