/*
 * Compresses and prunes log files in each distinct output directory registered with
 * DaldeZaLogManager, skipping entries marked IgnoreCompressing. Files matching RotatedFilePattern
 * go to FileUtil for gzip and removal of the sources, and old-file deletion is handed to FileUtil
 * with DateFilePattern and an age in days.
 */
using System.Text.RegularExpressions;

namespace jalneLio.Common.Logging
{
	using System.Collections.Generic;
	using System.Linq;

	public sealed class LogsCompressor
	{
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(LogsCompressor));
		/// <summary>
		/// Matches names ending in a four-, two- and two-digit group, optionally hyphen-separated,
		/// that follows ".", ".log." or "-". An optional "." or "_" number and an optional ".log"
		/// may come after it.
		/// </summary>
		internal static readonly Regex RotatedFilePattern = new Regex(".*(\\.(log\\.)?|-)(\\d){4,4}(\\-)?(\\d){2,2}(\\-)?(\\d){2,2}((\\.|_)\\d[\\d]*)?(\\.log)?$");

		internal static readonly Regex DateFilePattern = new Regex(
			@"(?<year>\d{4})(?:-(?<month>\d{2})-(?<day>\d{2})|(?<month>\d{2})(?<day>\d{2}))?",
			RegexOptions.Compiled);

		public static void CompressLogs()
		{
			foreach (var logDirectory in GetLogDirectories())
			{
				if (Log.IsDebugEnabled) Log.Debug($"Compressing logs from dir {logDirectory}");
				FileUtil.GzipFilesAndDeleteSources(logDirectory, RotatedFilePattern);
			}
		}

		public static void DeleteOldLogs(int days)
		{
			foreach (var logDirectory in GetLogDirectories())
			{
				if (Log.IsDebugEnabled) Log.Debug($"Deleting obsolete logs from dir {logDirectory}");
				FileUtil.DeleteFilesOlderThanNDays(logDirectory, DateFilePattern, "zip", days, Log);
			}
		}

		public static HashSet<string> GetLogDirectories()
		{
			var oldAndNewLogsDirectories = new HashSet<string>();
			foreach (var dir in DaldeZaLogManager.GetAllLogsPathInfo().Where(x => !x.IgnoreCompressing).Select(x => x.OutputFileDirectory))
			{
				oldAndNewLogsDirectories.Add(dir);
			}
			return oldAndNewLogsDirectories;
		}
	}
}
