using System;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using log4net;
using Quarimex.Pos.Domain;

namespace midaRex.Pos.Common
{
    /// <summary>
    /// Backs up the working database (when its kind can be backed up and the mode asks for it),
    /// backs up and deletes the order store, recreates the working database and brings its schema
    /// up to date again.
    /// </summary>
    public class DatabaseCleaner : IDatabaseCleaner
    {
        private const string DataLocation = "midaRex";
        private static readonly ILog Log = LogManager.GetLogger(typeof(DatabaseCleaner));
        private readonly Func<IDatabaseManager> databaseManagerFactory;

        public DatabaseCleaner(Func<IDatabaseManager> databaseManagerFactory)
        {
            this.databaseManagerFactory = databaseManagerFactory;
        }

        public object SharedCleanDbLock { get; } = new object();

        public void CleanDb(DbInitializer dbInitializer, DatabaseBackupMode backupMode)
        {
            lock (SharedCleanDbLock)
            {
                Log.Info($"Cleaning the POS database (backup mode {backupMode}).");
                if (backupMode != DatabaseBackupMode.Skip && backupMode != DatabaseBackupMode.Unknown)
                {
                    var backup = dbInitializer.BackupDatabase(CommonConstants.GetAppDataLocation(DataLocation), backupMode);
                    if (backup != null)
                        Log.Info($"Database backed up to '{backup}'.");
                }
                Repositories.Order.BackupAndDeleteDataBase();
                dbInitializer.RecreateWorkingDb();
                databaseManagerFactory().UpgradeDataBase();
                Log.Info("POS database recreated.");
            }
        }
    }
}
