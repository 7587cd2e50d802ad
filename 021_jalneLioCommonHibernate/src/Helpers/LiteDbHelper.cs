/*
 * Resolves LiteDB database folders and their backup folders under the "midaRex" application-data
 * location. It can copy matching ".litedb" files into a backup folder or delete a whole database
 * folder. Every path-building call first rejects a blank folder name.
 */
using System;
using System.IO;

namespace jalneLio.Common.Hibernate.Helpers
{
    public static class LiteDbHelper
    {
        public const string CollectionName = "PosOrder";

        public static string GetDatabaseDirectory(string databaseFolderName)
        {
            if(string.IsNullOrWhiteSpace(databaseFolderName))
            {
                throw new ArgumentNullException(nameof(databaseFolderName));
            }
            return Path.Combine(CommonConstants.GetAppDataLocation("midaRex"), databaseFolderName);
        }
        /// <summary>
        /// Despite the null default, a non-blank name is required, because a blank one throws
        /// ArgumentNullException.
        /// </summary>
        public static string GetDatabaseBackupDirectory(string databaseFolderName = null)
        {
            if(string.IsNullOrWhiteSpace(databaseFolderName))
            {
                throw new ArgumentNullException(nameof(databaseFolderName));
            }
            return Path.Combine(CommonConstants.GetAppDataLocation("midaRex"), databaseFolderName + "_backup");            
        }
        public static void BackupDatabase(string databaseFolderName, string path, string nameFilter = "")
        {
            var databaseDirectory = GetDatabaseDirectory(databaseFolderName);
            // CreateDirectory does nothing if the target folder already exists.
            Directory.CreateDirectory(path);
            foreach(var backupSourcePath in Directory.GetFiles(databaseDirectory))
            {
                // The extension match is exact and case-sensitive. The default empty filter
                // matches every name, while the filter "Pos" keeps "PosOrder.litedb" and skips
                // "Other.litedb".
                if(Path.GetExtension(backupSourcePath) != ".litedb" 
                 || !Path.GetFileNameWithoutExtension(backupSourcePath).Contains(nameFilter))
                {
                    continue;
                }            
                var fileName = Path.GetFileName(backupSourcePath);
                // File.Copy without overwrite throws IOException when the file already exists in
                // the target folder.
                File.Copy(Path.Combine(databaseDirectory, fileName), Path.Combine(path, fileName));
            }
        }      
        public static void DeleteDatabase(string databaseFolderName)
        {
            // This deletes recursively, and it throws if the folder does not exist.
            Directory.Delete(GetDatabaseDirectory(databaseFolderName), true);
        }
    }
}
