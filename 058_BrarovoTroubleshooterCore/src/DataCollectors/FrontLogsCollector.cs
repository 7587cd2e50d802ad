/*
 * Copies files from each cash server folder's Logs subfolder into the zip archive, keeping only
 * names that match the pattern and whose date, if present, falls in the requested range. Each
 * CashServerPaths entry is keyed by a SID, which gives the per-user folder name in the archive.
 */
using System;
using System.Linq;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;
using Brarovo.Troubleshooter.Core.Helper;
using Brarovo.Framework.Common;

namespace Brarovo.Troubleshooter.Core.DataCollectors
{
	/// <summary>
	/// Collects log files
	/// </summary>
	public sealed class FrontLogsCollector : FrontBaseCollector
	{
		private const string LogsFolder = @"Logs";

		/// <summary>
		/// IgnorePatternWhitespace drops the line breaks and indentation inside the pattern.
		/// Branches are tried in order, so a dated name ending in .log is caught by a date branch
		/// and filtered by date. An undated .log name reaches only the last branch and is always
		/// kept.
		/// </summary>
		private readonly Regex logFilesPattern = new Regex(@"(^.*(?<day>\d{2})\.(?<month>\d{2})\.(?<year>\d{4}).*$)
                                            |(^.*(?<year>\d{4})-(?<month>\d{2})-(?<day>\d{2}).*$)
                                            |(^.*(?<year>\d{4})\.(?<month>\d{2})\.(?<day>\d{2}).*$)
                                            |(^.*\.log$)",
				RegexOptions.Singleline | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace );

		protected override void CollectImpl(CollectorParameters parameters, ZipArchive zipFile)
		{
			if (parameters == null)
			{
				throw new ArgumentNullException(@"parameters");
			}
			if (zipFile == null)
			{
				throw new ArgumentNullException("zipFile");
			}
			foreach (var cashServerPath in CashServerPaths)
			{
				// An unknown SID yields an empty name, so those files land directly under
				// CashServerFolder in the archive.
				var userName = UsersHelper.GetUserNameBySid(cashServerPath.Key);
				var logsFolderPath = Path.Combine( cashServerPath.Value, LogsFolder );
				if ( Directory.Exists( logsFolderPath ) )
				{
					// Only top-level files are listed, and the filter runs lazily as AddFiles
					// enumerates. CheckFileName drops names with an impossible date, such as day
					// 31 of month 02.
					var logs = Directory.GetFiles(logsFolderPath).Where(filePath =>
					{
						var fileName = Path.GetFileName(filePath);
						return FileHelper.CheckFileName(parameters, logFilesPattern, fileName);
					});
					ZipHelper.AddFiles(zipFile, logs, Path.Combine(userName, CashServerFolder, LogsFolder),
						withoutChangingTime: true);
				}
			}
		}
	}
}
