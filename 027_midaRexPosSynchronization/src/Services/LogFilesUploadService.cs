/*
 * Collects log files within a date range from the known log directories and uploads them to the
 * path given in the server command. Upload rejects an empty selection, or one over the size limit,
 * with LogFileUploadException, which CommandsProcessor turns into an error response. The accepted
 * files go through CloudUploadHelper, and the result is returned as UploadedLogs.
 */
using System;
using Quarimex.Server.Contracts.Data.Synchronize.PosToMain;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters;
using midaRex.Pos.Synchronization.FileUpload;
using midaRex.Pos.Synchronization.Helpers;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Logging;

namespace midaRex.Pos.Synchronization.Services
{
    public class LogFilesUploadService
    {
        public UploadedLogs Upload(UploadLogsParameters commandParameters)
        {
            var filesToSend = PrepareLogs(commandParameters.DateStart, commandParameters.DateEnd);
            if (filesToSend.Count == 0)
            {
                var message = "No files to upload";
                Log.Warn(message);
                throw new LogFileUploadException(message);
            }

            var totalSize = filesToSend.Sum(f => f.SizeInBytes);
            // The limit is given in megabytes and compared in bytes: MaxSizeMb 5 allows up to 5 *
            // 1024 * 1024 = 5,242,880 bytes in total.
            if (totalSize > commandParameters.MaxSizeMb * 1024 * 1024)
            {
                var message = string.Format("Total size for files to upload {0} bytes exceeds maximum size {1} bytes. Upload stopped.", 
                    totalSize, commandParameters.MaxSizeMb * 1024 * 1024);
                Log.Warn(message);
                throw new LogFileUploadException(message);
            }

            var uploadResult = CloudUploadHelper.Upload(filesToSend, commandParameters.UploadPath, commandParameters.HttpHeaders);

            return new UploadedLogs(uploadResult.Paths, uploadResult.Errors);
        }

        private static List<FileToSend> PrepareLogs(DateTime dateStart, DateTime dateEnd)
        {
            var logSearcher = new LogSearcher(dateStart, dateEnd); 
            var data = new List<FileToSend>();

            foreach (var logsDir in LogsCompressor.GetLogDirectories())
            {
                // A missing log directory throws ArgumentException, which is not a
                // LogFileUploadException and so is not caught by CommandsProcessor.UploadLogs.
                if (!Directory.Exists(logsDir))
                {
                    throw new ArgumentException("Directory " + logsDir + " doesn't exist");
                }

                foreach (var logFile in Directory.GetFiles(logsDir))
                {
                    var fileName = Path.GetFileName(logFile);
                    try
                    {
                        // Zip files are added as they are, with no date check here. Other files
                        // are read and zipped only when their name falls within the dates.
                        if (logSearcher.IsZip(fileName))
                        {
                            data.Add(CloudUploadHelper.GetFileToSendByPath(logFile));
                        }
                        else if (logSearcher.IsLogWithinDates(fileName))
                        {
                            data.Add(CloudUploadHelper.ReadAndZip(logFile));
                        }
                    } 
                    catch (Exception ex)
                    {
                        // Any failure while reading a file aborts the whole collection, rethrown
                        // as LogFileUploadException with the original message.
                        Log.Error("Exception occurred while reading log file", ex);
                        throw new LogFileUploadException(ex.Message);
                    }
                }
            }

            return data;
        }

        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(LogFilesUploadService));
    }
}
