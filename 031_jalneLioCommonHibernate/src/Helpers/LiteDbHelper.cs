/*
 * Locates, copies, measures and deletes database files kept in a named folder under the
 * application data location for "midaRex". Each method resolves that folder through
 * GetDatabaseDirectory, so a blank folder name throws before any file is touched. Only files with
 * the .litedb extension are copied or summed, while DeleteDatabase removes the whole folder with
 * everything in it.
 */
using System;
using System.IO;
using System.Linq;
using jalneLio.Common.Domain;

namespace jalneLio.Common.Hibernate.Helpers
{
    // ReSharper disable once InconsistentNaming
    public static class LiteDbHelper
    {
        /// <summary>
        /// Compared with Path.GetExtension output, which keeps the leading dot, so the match is
        /// exact and case-sensitive.
        /// </summary>
        private const string LiteDbFileExtension = ".litedb";

        public const string CollectionName = "PosOrder";

        public static string GetDatabaseDirectory(string databaseFolderName)
        {
            if (string.IsNullOrWhiteSpace(databaseFolderName))
            {
                throw new ArgumentNullException(nameof(databaseFolderName));
            }

            return Path.Combine(AppEnvironment.GetAppDataLocation("midaRex"), databaseFolderName);
        }

        public static string GetDatabaseBackupDirectory(string databaseFolderName = null)
        {
            if (string.IsNullOrWhiteSpace(databaseFolderName))
            {
                throw new ArgumentNullException(nameof(databaseFolderName));
            }

            return Path.Combine(AppEnvironment.GetAppDataLocation("midaRex"), $"{databaseFolderName}_backup");
        }

        public static void BackupDatabase(string databaseFolderName, string path, string nameFilter = "")
        {
            var dbDirectory = GetDatabaseDirectory(databaseFolderName);
            // The target folder is created if absent, but File.Copy is called without overwrite,
            // so it throws if a file of the same name is already there.
            Directory.CreateDirectory(path);

            foreach (var dbPath in Directory.GetFiles(dbDirectory))
            {
                // An empty nameFilter copies every .litedb file, since every string contains the
                // empty string.
                if (Path.GetExtension(dbPath) == LiteDbFileExtension && Path.GetFileNameWithoutExtension(dbPath).Contains(nameFilter))
                {
                    var dbFileName = Path.GetFileName(dbPath);
                    File.Copy(Path.Combine(dbDirectory, dbFileName), Path.Combine(path, dbFileName));
                }
            }
        }

        public static long GetDatabaseSize(string databaseFolderName)
        {
            return Directory.GetFiles(GetDatabaseDirectory(databaseFolderName))
                .Where(dbPath => Path.GetExtension(dbPath) == LiteDbFileExtension)
                .Select(dbPath => new FileInfo(dbPath).Length).Sum();
        }

        public static void DeleteDatabase(string databaseFolderName)
        {
            Directory.Delete(GetDatabaseDirectory(databaseFolderName), true);
        }
    }
}
