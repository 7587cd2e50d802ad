namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Which guests a POS synchronizes with main; values as in the POS domain enum.
    /// </summary>
    public enum PosSyncMode : byte
    {
        FullSync = 0,
        SyncVisitedGuests = 1,
        DoNotSync = 2,

        // Name used by the POS guest service: guests are looked up on main only on demand.
        ClientOnly = DoNotSync,

        // Name used by jalneLio.Domain.
        Complete = FullSync,

        // Modes the POS synchronization (midaRex.Pos.Synchronization) runs in.
        Standard = 3,
        Oneway = 4,
        SingleGuest = 5,
        Sync = 6,
        LoyaltyMigration = 7,
        LoyaltyMonitoring = 8
    }
}
