using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using Brarovo.Framework.Common;
using Brarovo.Troubleshooter.Core.Helper;

namespace Brarovo.Troubleshooter.Core.DataCollectors
{
    /// <summary>
    /// Gathers log files from one server's installation Logs folder; the folder is shared by the
    /// machine, so no per-user paths are involved.
    /// </summary>
    public abstract class ServerLogsBaseCollector : ICollector
    {
        private const string LogsFolder = "Logs";
        private readonly string serverPath;
        private readonly string serverFolder;
        /// <summary>
        /// Only yyyy.MM.dd dates are recognised here, or any .log file.
        /// </summary>
        private readonly Regex logFilesPattern =
            new Regex(@"(^.*(?<year>\d{4})\.(?<month>\d{2})\.(?<day>\d{2}).*$)|(^.*\.log$)",
                RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);

        protected ServerLogsBaseCollector(string serverPath, string serverFolder)
        {
            this.serverPath = serverPath;
            this.serverFolder = serverFolder;
        }

        public void Collect(UsersHelper usersHelper, CollectorParameters parameters, ZipArchive zipFile)
        {
            if (usersHelper == null)
                throw new ArgumentNullException("usersHelper");
            if (parameters == null)
                throw new ArgumentNullException("parameters");
            if (zipFile == null)
                throw new ArgumentNullException("zipFile");

            // A null or empty install path means the server is not installed, so the collector
            // quietly does nothing.
            if (string.IsNullOrEmpty(serverPath))
                return;

            var logPath = Path.Combine(serverPath, LogsFolder);
            if (!Directory.Exists(logPath))
                return;

            var files = Directory.GetFiles(logPath).Where(filePath => FileHelper.CheckFileName(parameters, logFilesPattern, Path.GetFileName(filePath)));

            // Archived under the given folder name, not under a user name.
            ZipHelper.AddFiles(zipFile, files, Path.Combine(serverFolder, LogsFolder));
        }
    }
}
