/*
 * Backs up the working database, saves and removes the order repository's data, then recreates an
 * empty working database, in that order. CleanDb backs up into the app-data location itself.
 * CleanDbAndBackupLiteDB uses a subdirectory of that location for both backups.
 */
using System.IO;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using Quarimex.Pos.Domain;

namespace Quarimex.Pos.Host
{
	public static class DbCleaner
	{
		public static void CleanDb(DbInitializer dbInitializer)
		{
			const string dataLocation = "midaRex";
			dbInitializer.BackupDatabase(CommonConstants.GetAppDataLocation(dataLocation));
			// Runs before RecreateWorkingDb, so order data is saved away before the new working
			// database exists.
			Repositories.Order.BackupAndDeleteDataBase();
			dbInitializer.RecreateWorkingDb();
		}

		public static void CleanDbAndBackupLiteDB(DbInitializer dbInitializer, string subDirectory)
		{
			const string dataLocation = "midaRex";
			var actualSubDir = Path.Combine(CommonConstants.GetAppDataLocation(dataLocation), subDirectory);
			dbInitializer.BackupDatabase(actualSubDir);
			// Unlike CleanDb, this backs up the order files into the same subdirectory.
			Repositories.Order.BackupOldDatabaseFiles(actualSubDir);
			dbInitializer.RecreateWorkingDb();
		}
	}
}
