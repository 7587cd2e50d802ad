/*
 * Flags for the changes a guest subscription follows; bits combine, so wallet and category changes
 * give 3.
 */
using System;

namespace jalneLio.Common.Enums
{
    [Flags]
    public enum GuestSubscriptionTypes
    {
        None = 0,
        WalletBalanceChanges = 1,
        CategoryChanges = 2,
        MagnetCardChanges = 4,
        ProgramParticipationChanges = 8
    }
}
