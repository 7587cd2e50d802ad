namespace Quarimex.Pos.Domain.BO
{
    /// <summary>
    /// Byte values are stored, so do not renumber them.
    /// </summary>
    public enum PosSyncMode : byte
    {
        /// <summary>
        /// Полная синхронизация всех гостей и их новых счетчиков.
        /// </summary>
        FullSync = 0,

        /// <summary>
        /// Синхронизация только посетивших гостей и их новых счетчиков.
        /// </summary>
        SyncVisitedGuests = 1,
        
        /// <summary>
        /// Синхронизация выполняется только для гостей с совпадающим телефонным номером.
        /// </summary>
        DoNotSync = 2,

        // Name used by the POS guest service: guests are looked up on main only on demand.
        ClientOnly = DoNotSync
    }
}
