/*
 * Base class for database setup. It retries a subclass-supplied step until that step succeeds or
 * cancellation is requested, and it allows backups only when a subclass flag permits them. The
 * constructor reads the database name and the master connection string once from the helper.
 * Subclasses set DbConnectionString, implement the init, recreate and backup steps, and may
 * override the timeouts and ConfigureDb. Connection strings are written to the log only through
 * the wiping helper.
 */
using System;
using System.Threading;
using JalneLio.Infrastructure;
using jalneLio.Common.Logging;

namespace jalneLio.Common.Domain.DAL
{
    public abstract class DbInitializer
    {
        protected readonly string DatabaseName;
        protected readonly string MasterConnectionString;
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(DbInitializer), "DbMaintenance");
        /// <summary>
        /// Values following these keys are hidden before a connection string is logged.
        /// </summary>
        private static readonly string[] KeysToHideValues = new[] { "Password=", "Pwd=" };

        protected DbInitializer(IConnectionStringHelper connectionStringHelper)
        {
            DatabaseName = connectionStringHelper.GetDatabaseName();
            MasterConnectionString = connectionStringHelper.GetMasterConnectionString();
        }

        protected string DbConnectionString { get; set; }
        protected abstract bool CanBeBackedUp { get; }

        protected virtual int BackupTimeoutSeconds => 300;
        protected virtual int DropDatabaseTimeoutSeconds => 60;
        protected virtual int CreateDatabaseTimeoutSeconds => 60;
        protected virtual int ConfigureTimeoutSeconds => 30;

        /// <summary>
        /// Fixed pause between failed attempts.
        /// </summary>
        private readonly TimeSpan checkConnectionPeriod = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Loops until the abstract step returns true or cancellation is seen. An exception counts
        /// as a failed attempt: it is logged and retried, so this method returns only after success
        /// or cancellation. The token is checked only between attempts, so a cancel request can
        /// wait out a full ten-second sleep.
        /// </summary>
        public void WaitConnectionAndInitDb(CancellationToken initCancellationToken)
        {
            Log.Info("Waiting for connection begin...");
            var isSuccess = false;
            while (!initCancellationToken.IsCancellationRequested && !isSuccess)
            {
                try
                {
                    Log.Info("Checking connection to DB");
                    isSuccess = WaitConnectionAndInitDb();
                }
                catch (Exception exception)
                {
                    // Logs the current DbConnectionString as the subclass has set it, passed
                    // through GetConnectionStringForLog.
                    Log.Error($"Cannot connect to DB using connection string: {GetConnectionStringForLog(DbConnectionString)}.", exception);
                }
                // After a success the wait is skipped, and the loop condition then ends the loop.
                if (isSuccess) continue;
                Log.Warn($"DB is not available. Next try in {checkConnectionPeriod.TotalSeconds}s...");
                Thread.Sleep(checkConnectionPeriod);
            }
            // This point is reached after success or after cancellation, so the token is checked
            // again to tell them apart. A cancel request that arrives just after a success still
            // logs the cancel message.
            if (initCancellationToken.IsCancellationRequested)
            {
                Log.Warn("Cancel requested. Stop wait for connection.");
                return;
            }
            Log.Info("DB connection obtained.");
        }
        /// <summary>
        /// Return true to end the waiting loop. Returning false or throwing leads to another
        /// attempt after the pause.
        /// </summary>
        protected abstract bool WaitConnectionAndInitDb();
        public abstract void RecreateWorkingDb();
        /// <summary>
        /// Does nothing by default. Subclasses override it when the database needs configuring.
        /// </summary>
        public virtual void ConfigureDb()
        {
        }
        public string BackupDatabase(string location, DatabaseBackupMode backupMode = DatabaseBackupMode.BackupOnly)
        {
            // When backups are not allowed, returns null without calling BackupDatabaseInternal,
            // so callers must handle a null result.
            if (!CanBeBackedUp)
            {
                return null;
            }
            return BackupDatabaseInternal(location, backupMode);
        }
        public abstract string BackupDatabaseInternal(string location, DatabaseBackupMode backupMode = DatabaseBackupMode.BackupOnly);
        
        /// <summary>
        /// Static, so subclasses can mask any connection string without relying on instance state.
        /// </summary>
        protected static string GetConnectionStringForLog(string connectionString)
        {
            return ConfigHelper.WipeValues(connectionString, KeysToHideValues);
        }
    }
}
