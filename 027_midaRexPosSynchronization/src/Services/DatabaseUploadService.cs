/*
 * Builds a database upload for the biz server: a zipped backup of the POS database and, on
 * request, a zipped backup of the orders store. It sends them with CloudUploadHelper to the path
 * and headers from the command, then wraps the returned paths and errors in an UploadedDatabase.
 */
using Quarimex.Pos.Contracts;
using Quarimex.Pos.Domain;
using Quarimex.Server.Contracts.Data.Synchronize.PosToMain;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters;
using midaRex.Pos.Synchronization.FileUpload;
using midaRex.Pos.Synchronization.Helpers;
using jalneLio.Common.Domain.DAL;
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
            var uploadResult = CloudUploadHelper.Upload(PrepareData(commandParameters.UploadOrders), commandParameters.UploadPath, commandParameters.HttpHeaders);

            return new UploadedDatabase(uploadResult.Paths, uploadResult.Errors);
        }

        private List<FileToSend> PrepareData(bool uploadOrders)
        {
            var data = new List<FileToSend>();

            var baseFileLocation = CommonConstants.GetAppDataLocation("midaRex");

            // The backup is written under the app data folder, and that file is deleted right
            // after being added to the list.
            var backupFile = dbInitializer.BackupDatabase(baseFileLocation);
            data.Add(CloudUploadHelper.ReadAndZip(backupFile));
            File.Delete(backupFile);

            if (uploadOrders)
            {
                var ordersBackupDir = Repositories.Order.BackupDatabase();
                // The orders backup directory is zipped into a sibling archive named after it; for
                // example, ...\orders becomes ...\orders.zip. Both the directory and the archive
                // are deleted once the archive is added, before the upload starts.
                var ordersBackupCompressed = new DirectoryInfo(ordersBackupDir).Name + ".zip";
                var backupPath = Path.Combine(Directory.GetParent(ordersBackupDir).FullName, ordersBackupCompressed);

                CloudUploadHelper.ZipDirectory(ordersBackupDir, backupPath);
                data.Add(CloudUploadHelper.GetFileToSendByPath(backupPath));
                Directory.Delete(ordersBackupDir, true);
                File.Delete(backupPath);
            }

            return data;
        }
    }
}
