namespace jalneLio.Common.DBManagement
{
	/// <summary>
	/// Administration of the databases of a LocalDB instance, through its master database.
	/// </summary>
	public interface ILocalDbDatabaseService
	{
		bool WorkingDbExists(string databaseName);

		bool CanConnectToWorkingDb(string workDbConnectionString);

		void LogExistingDatabases(string databaseName);

		void LogExistingSysLogins();

		void CreateWorkingDb(string databaseName, string datafileFolderPath);

		void DropWorkingDb(string databaseName);

		void DetachDatabase(string databaseName);

		void SetDatabaseSingleUser(string databaseName);

		void SetDatabaseMultiUser(string databaseName);

		void BackupDatabase(string databaseName, string backupPath);

		void SetMemoryLimit(int maxMemoryMb);

		void EnsureAdminLogin(string builtInAdminsGroupName);
	}
}
