using System.IO;
using jalneLio.Common;
using jalneLio.Common.DBManagement;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.DAL;

namespace daldeZa.LocalDb
{
	/// <summary>
	/// Creates the working database in the LocalDB instance when it is missing, with its files in
	/// the POS data folder, and backs it up with BACKUP DATABASE.
	/// </summary>
	internal sealed class LocalDbDbInitializer : DbInitializer
	{
		private readonly ILocalDbDatabaseService databaseService;
		private readonly string dataFolder;

		public LocalDbDbInitializer(IConnectionStringHelper connectionStringHelper, string dataFolder)
			: base(connectionStringHelper)
		{
			DbConnectionString = connectionStringHelper.GetConnectionString();
			this.dataFolder = dataFolder;
			databaseService = new LocalDbDatabaseService(MasterConnectionString, BackupTimeoutSeconds, DropDatabaseTimeoutSeconds,
				CreateDatabaseTimeoutSeconds, ConfigureTimeoutSeconds);
		}

		protected override bool CanBeBackedUp => true;

		protected override bool WaitConnectionAndInitDb()
		{
			// The data folder is created before the database whose files go into it. An existing
			// database is left as it is, and only the connection is tested.
			if (!databaseService.WorkingDbExists(DatabaseName))
			{
				Directory.CreateDirectory(dataFolder);
				databaseService.CreateWorkingDb(DatabaseName, dataFolder);
			}

			return databaseService.CanConnectToWorkingDb(DbConnectionString);
		}

		public override void RecreateWorkingDb()
		{
			// Dropped only when present, so recreation also works when the database is missing.
			if (databaseService.WorkingDbExists(DatabaseName))
			{
				databaseService.DropWorkingDb(DatabaseName);
			}

			databaseService.CreateWorkingDb(DatabaseName, dataFolder);
		}

		public override string BackupDatabaseInternal(string location, DatabaseBackupMode backupMode = DatabaseBackupMode.BackupOnly)
		{
			Directory.CreateDirectory(location);
			// The location folder is created if missing. The file name is the database name plus
			// the local time to the second.
			var backupPath = Path.Combine(location, DatabaseName + "_" + SystemTime.Now.ToString("yyyyMMdd_HHmmss") + ".bak");
			databaseService.BackupDatabase(DatabaseName, backupPath);
			return backupPath;
		}
	}
}
