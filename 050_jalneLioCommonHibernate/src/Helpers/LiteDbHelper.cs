/*
 * Finds, backs up and deletes LiteDB database folders kept under the application data location for
 * "midaRex". Each folder name maps to a working directory and to a sibling directory with a
 * "_backup" suffix.
 */
using System;
using System.IO;
using jalneLio.Common.Domain.Orders;

namespace jalneLio.Common.Hibernate.Helpers
{
	public static class LiteDbHelper
	{
		public const string CollectionName = "PosOrder";

		public static string GetDatabaseDirectory(string databaseFolderName)
		{
			if (string.IsNullOrWhiteSpace(databaseFolderName))
			{
				throw new ArgumentNullException("databaseFolderName");
			}
			return Path.Combine(CommonConstants.GetAppDataLocation("midaRex"), databaseFolderName);
		}

		/// <summary>
		/// The null default still throws, so a folder name must always be passed.
		/// </summary>
		public static string GetDatabaseBackupDirectory(string databaseFolderName = null)
		{
			if (string.IsNullOrWhiteSpace(databaseFolderName))
			{
				throw new ArgumentNullException("databaseFolderName");
			}
			return Path.Combine(CommonConstants.GetAppDataLocation("midaRex"), databaseFolderName + "_backup");
		}

		public static void BackupDatabase(string databaseFolderName, string path, string nameFilter = "")
		{
			string databaseDirectory = GetDatabaseDirectory(databaseFolderName);
			// CreateDirectory does nothing if the target folder already exists.
			Directory.CreateDirectory(path);
			string[] files = Directory.GetFiles(databaseDirectory);
			foreach (string filePath in files)
			{
				// Only files with the .litedb extension are copied. An empty nameFilter matches
				// every one of them, because Contains("") is true.
				if (Path.GetExtension(filePath) == ".litedb" && Path.GetFileNameWithoutExtension(filePath).Contains(nameFilter))
				{
					string fileName = Path.GetFileName(filePath);
					// File.Copy does not overwrite here, so it throws if a file of the same name
					// already exists in path.
					File.Copy(Path.Combine(databaseDirectory, fileName), Path.Combine(path, fileName));
				}
			}
		}

		public static void DeleteDatabase(string databaseFolderName)
		{
			// The recursive delete removes the folder and everything in it. A missing folder
			// throws DirectoryNotFoundException.
			Directory.Delete(GetDatabaseDirectory(databaseFolderName), recursive: true);
		}
	}
}
