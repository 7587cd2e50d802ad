/*
 * Gathers log files from the log directories, zips those in the requested date range, and uploads
 * them to external storage. Files that are already zip archives are sent as they are. Upload calls
 * PrepareLogs to build the file list. It refuses to send when the list is empty or when the total
 * size is over the limit. Otherwise it passes the files, together with the command's paths,
 * headers and extra parameters, to ExternalStorageClient.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Loyalty.Common.ExternalStorage.Pos;
using Loyalty.Common.ExternalStorage.Pos.Common;
using Quarimex.Server.Contracts.Data.Synchronize.PosToMain;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters;
using midaRex.Pos.Synchronization.FileUpload;
using midaRex.Pos.Synchronization.Helpers;
using jalneLio.Common;
using jalneLio.Common.Logging;
namespace midaRex.Pos.Synchronization.Services
{
    public class LogFilesUploadService
    {
        private readonly Lazy<ILog> log = new Lazy<ILog>(() => DaldeZaLogManager.GetLogger(typeof(LogFilesUploadService)));

        public UploadedLogs Upload(UploadLogsParameters commandParameters)
        {
            var logs = PrepareLogs(commandParameters.DateStart, commandParameters.DateEnd);
            if (logs.Count == 0)
            {
                log.Value.Warn("No files to upload");
                throw new FileUploadException("No files to upload");
            }

            var totalSize = logs.Sum(f => f.SizeInBytes);

            // MaxSizeMb is turned into bytes before the check. For example, MaxSizeMb 5 allows
            // 5*1024*1024 = 5,242,880 bytes, so a total of 6,000,000 bytes stops the upload before
            // anything is sent.
            if (totalSize > commandParameters.MaxSizeMb*1024*1024)
            {
                var error = $"Total size for files to upload {totalSize} bytes exceeds maximum size {commandParameters.MaxSizeMb*1024*1024} bytes. Upload stopped.";
                log.Value.Warn(error);
                throw new FileUploadException(error);
            }
            var uploadingResult = ExternalStorageClient.Upload(logs, commandParameters.UploadPath,
                commandParameters.DownloadPath, commandParameters.HttpHeaders, commandParameters.AdditionalParams);

            // Storage errors do not throw here. They come back in the result next to the uploaded
            // paths.
            return new UploadedLogs(uploadingResult.Paths, uploadingResult.Errors);
        }

        private List<FileToSend> PrepareLogs(DateTime dateStart, DateTime dateEnd)
        {
            var logSearcher = new LogSearcher(dateStart, dateEnd);
            var logs = new List<FileToSend>();
            foreach (var logDirectory in LogsCompressor.GetLogDirectories())
            {
                // This check is outside the try, so a missing directory surfaces as
                // ArgumentException, not FileUploadException, and the whole collection stops.
                if (!Directory.Exists(logDirectory))
                {
                    throw new ArgumentException("Directory " + logDirectory + " doesn't exist");
                }

                foreach (var logPath in Directory.GetFiles(logDirectory))
                {
                    var fileName = Path.GetFileName(logPath);
                    try
                    {
                        // The zip test comes first, so an archive is added whatever its dates.
                        // Other files are read and zipped only when the searcher puts their name
                        // inside the range. All remaining files are skipped.
                        if (logSearcher.IsZip(fileName))
                        {
                            logs.Add(FileHelper.GetFileToSendByPath(logPath));
                        }
                        else if (logSearcher.IsLogWithinDates(fileName))
                        {
                            logs.Add(FileHelper.ReadAndZip(logPath));
                        }
                    }
                    catch (Exception e)
                    {
                        log.Value.Error("Exception occurred while reading log file", e);
                        // Only the message is passed on. The full exception, with its stack, is in
                        // the log entry above.
                        throw new FileUploadException(e.Message);
                    }
                }
            }

            return logs;
        }
    }
}
