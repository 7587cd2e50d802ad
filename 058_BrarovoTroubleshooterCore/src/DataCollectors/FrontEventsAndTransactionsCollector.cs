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
    /// Adds each user's transaction and server-event files: .xml and .sdf files always, and
    /// date-stamped .sdf zip archives subject to the date check.
    /// </summary>
    public sealed class FrontEventsAndTransactionsCollector : FrontBaseCollector
    {
        private const string ServerEventsFolder = @"EntitiesStorage\Events\ServerEvents";
        private const string TransactionsFolder = @"EntitiesStorage\Events\Transactions";

        /// <summary>
        /// Whitespace in the pattern is ignored, including the trailing spaces and line breaks. The
        /// zip alternative takes the date in dd.MM.yyyy form after ".sdf.".
        /// </summary>
        private readonly Regex filesPattern =
            new Regex(@"(^.*\.sdf\.(?<day>\d{2})\.(?<month>\d{2})\.(?<year>\d{4}).*\.zip$)                                            
                                                            |(^.*\.xml$)
                                                            |(^.*\.sdf$)",
                RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);

        protected override void CollectImpl(
            [NotNull] CollectorParameters parameters,
            [NotNull] ZipArchive zipFile)
        {
            if (parameters == null)
                throw new ArgumentNullException("parameters");
            if (zipFile == null)
                throw new ArgumentNullException("zipFile");

            foreach (var sidPathPair in CashServerPaths)
            {
                var userName = UsersHelper.GetUserNameBySid(sidPathPair.Key);
                {
                    var transactionsPath = Path.Combine(sidPathPair.Value, TransactionsFolder);

                    // Both folders are optional and are skipped when absent.
                    if (Directory.Exists(transactionsPath))
                        AddFiles(parameters, zipFile, transactionsPath, userName, TransactionsFolder);
                }

                {
                    var serverEventsPath = Path.Combine(sidPathPair.Value, ServerEventsFolder);

                    if (Directory.Exists(serverEventsPath))
                        AddFiles(parameters, zipFile, serverEventsPath, userName, ServerEventsFolder);
                }
            }
        }

        /// <summary>
        /// sourcePath is the transactions folder or the server events folder. parameters
        /// and zipFile are not null-checked here.
        /// </summary>
        private void AddFiles(
            [NotNull] CollectorParameters parameters,
            [NotNull] ZipArchive zipFile,
            [NotNull] string sourcePath,
            [NotNull] string userName,
            [NotNull]string folderInArchive)
        {
            if (sourcePath == null)
                throw new ArgumentNullException("sourcePath");
            if (userName == null)
                throw new ArgumentNullException("userName");
            if (folderInArchive == null)
                throw new ArgumentNullException("folderInArchive");

            // The filter runs lazily when AddFiles enumerates the files.
            var files = Directory.GetFiles(sourcePath)
                    .Where(filePath => FileHelper.CheckFileName(parameters, filesPattern, Path.GetFileName(filePath)));

            var destinationPath = Path.Combine(userName, CashServerFolder, folderInArchive);

            ZipHelper.AddFiles(zipFile, files, destinationPath);
        }
    }
}
