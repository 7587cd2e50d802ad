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
    /// Adds each user's Chain log files, filtered by the date in their names, from the root folder
    /// and the Default subfolder.
    /// </summary>
    public sealed class ChainOfficeLogsCollector : ChainOfficeCollector
    {
        /// <summary>
        /// Takes dates written as dd.MM.yyyy, yyyy-MM-dd or yyyy.MM.dd anywhere in the name, or any
        /// name ending .log. Whitespace in the pattern is ignored, so the line breaks between the
        /// alternatives do not count.
        /// </summary>
        private readonly Regex logFilesPattern =
            new Regex(@"(^.*(?<day>\d{2})\.(?<month>\d{2})\.(?<year>\d{4}).*$)
                                            |(^.*(?<year>\d{4})-(?<month>\d{2})-(?<day>\d{2}).*$)
                                            |(^.*(?<year>\d{4})\.(?<month>\d{2})\.(?<day>\d{2}).*$)
                                            |(^.*\.log$)",
                RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);

        protected override void CollectImpl(
            [NotNull] CollectorParameters parameters,
            [NotNull] ZipArchive zipFile)
        {
            if (parameters == null)
                throw new ArgumentNullException("parameters");
            if (zipFile == null)
                throw new ArgumentNullException("zipFile");

            foreach (var pair in ChainPaths)
            {
                string path;
                var userName = UsersHelper.GetUserNameBySid(pair.Key);
                // The root folder is read without an exists check, so it must be present; the
                // filter runs lazily when AddFiles enumerates.
                var files = Directory.GetFiles(pair.Value)
                        .Where(filePath => FileHelper.CheckFileName(parameters, logFilesPattern, Path.GetFileName(filePath)));

                ZipHelper.AddFiles(zipFile, files, Path.Combine(userName, ChainFolder));

                // Логи из папки по умолчанию
                path = Path.Combine(pair.Value, DefaultFolder);
                // The Default subfolder is optional and is skipped when absent.
                if (Directory.Exists(path))
                {
                    files = Directory.GetFiles(path)
                        .Where(filePath => FileHelper.CheckFileName(parameters, logFilesPattern, Path.GetFileName(filePath)));
                    ZipHelper.AddFiles(zipFile, files, Path.Combine(userName, ChainFolder, DefaultFolder));
                }
            }
        }
    }
}
