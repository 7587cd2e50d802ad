namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Which guests a POS synchronizes with main; values as in the POS domain enum.
    /// </summary>
    public enum PosSyncMode : byte
    {
        FullSync = 0,
        SyncVisitedGuests = 1,
        DoNotSync = 2
    }
}
