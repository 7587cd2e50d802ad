/*
 * Builds the files for a database upload command, sends them to external storage and returns the
 * uploaded paths and any errors. PrepareData takes a full backup into the application data folder,
 * zips it and deletes the raw backup. When orders are requested, it also backs up the order store
 * as a directory and zips that into a sibling archive. Both the directory and the archive are
 * deleted once the archive has been added to the list.
 */
using midaRex.Pos.Synchronization.FileUpload;
using midaRex.Pos.Synchronization.Helpers;
using Loyalty.Common.ExternalStorage.Pos;
using Loyalty.Common.ExternalStorage.Pos.Common;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using Quarimex.Pos.Domain;
using Quarimex.Server.Contracts.Data.Synchronize.PosToMain;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters;
using System.Collections.Generic;
using System.IO;

namespace midaRex.Pos.Synchronization.Services
{
    public class DatabaseUploadService
    {
        private readonly DbInitializer dbInitializer;

        public DatabaseUploadService(DbInitializer dbInitializer)
        {
            this.dbInitializer = dbInitializer;
        }

        public UploadedDatabase Upload(UploadDatabaseParameters commandParameters)
        {
            var fileUploadResult = ExternalStorageClient.Upload(PrepareData(commandParameters.UploadOrders),
                commandParameters.UploadPath, commandParameters.DownloadPath, commandParameters.HttpHeaders, commandParameters.AdditionalParams);
            return new UploadedDatabase(fileUploadResult.Paths, fileUploadResult.Errors);
        }

        private List<FileToSend> PrepareData(bool uploadOrders)
        {
            var files = new List<FileToSend>();

            var directoryPath = AppEnvironment.GetAppDataLocation("midaRex");
            var backupPath = dbInitializer.BackupDatabase(directoryPath, DatabaseBackupMode.Full);
            // A null backup path means nothing was backed up. The command processor turns the
            // resulting FileUploadException into an error response.
            if (backupPath == null)
            {
                throw new FileUploadException("No databases to upload");
            }

            files.Add(FileHelper.ReadAndZip(backupPath));
            File.Delete(backupPath);

            if (uploadOrders)
            {
                var tempDbDirectoryPath = Repositories.Order.BackupDatabase();
                var tempDbZippedDirectoryName = new DirectoryInfo(tempDbDirectoryPath).Name + ".zip";
                // The archive sits next to the backup directory: a directory named OrdersBackup is
                // zipped to OrdersBackup.zip in the same parent folder.
                var tempDbZippedDirectoryPath = Path.Combine(Directory.GetParent(tempDbDirectoryPath).FullName, tempDbZippedDirectoryName);
                FileHelper.ZipDirectory(tempDbDirectoryPath, tempDbZippedDirectoryPath);
                files.Add(FileHelper.GetFileToSendByPath(tempDbZippedDirectoryPath));
                Directory.Delete(tempDbDirectoryPath, true);
                File.Delete(tempDbZippedDirectoryPath);
            }

            return files;
        }
    }
}
