/*
 * Manages the on-disk SQLite database for the base initializer: creating it means opening a file,
 * and dropping it means deleting that file. RecreateWorkingDb deletes the file before reopening
 * it. Backups are refused twice over, through CanBeBackedUp and through BackupDatabaseInternal
 * throwing.
 */
using System;
using System.Data.Common;
using System.IO;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB.RevisionGenerator;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;
using SQLite;

namespace daldeZa.SQLite
{
	sealed class SqliteDbInitializer : DbInitializer
	{
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(SqliteDbInitializer), "DbMaintenance");

		public SqliteDbInitializer(IConnectionStringHelper connectionStringHelper)
			: base(connectionStringHelper)
		{
			DbConnectionStringBuilder csb = connectionStringHelper.GetBuilder();
			// The builder's ToString yields its connection string, which is kept for logging
			// below.
			DbConnectionString = csb.ToString();
		}

		protected override bool CanBeBackedUp
		{
			get { return false; }
		}

		public override void ConfigureDb()
		{
			base.ConfigureDb();
			// After base configuration, the revision is read or initialized directly, bypassing
			// any cached value.
			RevisionGenerator.GetOrInitRevisionIgnoringCache();
		}

		protected override bool WaitConnectionAndInitDb()
		{
			Log.Debug("Trying to open connection to DB: " + GetConnectionStringForLog(DbConnectionString));
			// Opening and disposing a connection is the whole check; sqlite-net creates a missing
			// file, so this returns true unless the open throws.
			using (new global::SQLite.SQLiteConnection(DatabaseName, true))
			{
				return true;
			}
		}

		private void CreateWorkingDb()
		{
			Log.Info("Trying to open connection to master DB: " + GetConnectionStringForLog(MasterConnectionString) + ".");

			// The file path is the master string's Data Source entry, and opening it creates the
			// file.
			using (new global::SQLite.SQLiteConnection(new DbConnectionStringBuilder { ConnectionString = MasterConnectionString }["Data Source"].ToString(), true))
			{
				Log.Info("Master connection established: " + GetConnectionStringForLog(MasterConnectionString) + ".");
			}
		}

		private void DropWorkingDb()
		{
			if (File.Exists(DatabaseName))
			{
				File.Delete(DatabaseName);
			}
		}

		public override void RecreateWorkingDb()
		{
			DropWorkingDb();
			CreateWorkingDb();
		}

		public override string BackupDatabaseInternal(string location, DatabaseBackupMode backupMode = DatabaseBackupMode.CopyOnly)
		{
			throw new NotSupportedException();
		}

		private static string GetDbLocation()
		{
			return AppEnvironment.GetAppDataLocation("midaRex");
		}
	}
}
