using jalneLio.Common.Domain.DAL;

namespace midaRex.Pos.Common
{
    /// <summary>
    /// Cleans the POS database (after an optional backup) when settings change or main asks for a
    /// recreation. Optional: callers skip the cleaning when none is registered.
    /// </summary>
    public interface IDatabaseCleaner
    {
        /// <summary>
        /// Held while the database is cleaned, so a cleaning and a synchronization never overlap.
        /// </summary>
        object SharedCleanDbLock { get; }

        void CleanDb(DbInitializer dbInitializer, DatabaseBackupMode backupMode);
    }
}
