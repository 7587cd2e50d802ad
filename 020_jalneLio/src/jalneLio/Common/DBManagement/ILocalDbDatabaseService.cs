namespace jalneLio.Common.DBManagement
{
	/// <summary>
	/// Administration of the databases of a LocalDB instance, through its master database.
	/// </summary>
	public interface ILocalDbDatabaseService
	{
		bool WorkingDbExists(string databaseName);

		bool CanConnectToWorkingDb(string workDbConnectionString);

		void CreateWorkingDb(string databaseName, string datafileFolderPath);

		void DropWorkingDb(string databaseName);

		void BackupDatabase(string databaseName, string backupPath);
	}
}
