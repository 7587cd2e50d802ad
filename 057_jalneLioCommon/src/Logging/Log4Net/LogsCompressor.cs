using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using log4net;
using log4net.Appender;
using log4net.Repository;

namespace jalneLio.Common.Logging.Log4Net
{
	/// <summary>
	/// Сжимает логи с помощью gzip.
	/// Вызывать периодически, например, каждый час.
	/// </summary>
	/// <remarks>
	/// Опасность в том, что у многих библиотек, например, wcf,
	/// используются только appenders без logger repositories.
	/// Возможное решение проблемы: http://logging.apache.org/log4net/release/features/internal-debugging.html
	/// </remarks>
	public sealed class LogsCompressor
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(LogsCompressor));
		/// <summary>
		/// Matches only rotated names that end in a YYYY-MM-DD stamp with an optional numeric
		/// index, e.g. "app.log.YYYY-MM-DD.2". The active file without a stamp is never compressed.
		/// </summary>
		internal static readonly Regex RotatedFilePattern = new Regex(@".*\.(log\.)?(\d){4,4}\-(\d){2,2}\-(\d){2,2}(\.\d[\d]*)?(\.log)?$");

		public static void CompressLogs()
		{
			foreach (var logDirectory in GetLogDirectories())
			{
				if (log.IsDebugEnabled)
				{
					log.DebugFormat("Compressing logs from dir {0}", logDirectory);
				}

				FileUtil.GzipFilesAndDeleteSources(logDirectory, RotatedFilePattern);
			}
		}

		/// <summary>
		/// The set collapses directories shared by several appenders, so each folder is compressed
		/// once. Only FileAppender and its subclasses count.
		/// </summary>
		public static HashSet<string> GetLogDirectories()
		{
			var result = new HashSet<string>();

			var appenders = new List<IAppender>();

			foreach (ILoggerRepository repository in LogManager.GetAllRepositories())
			{
				appenders.AddRange(repository.GetAppenders());
			}

			foreach (var appender in appenders.OfType<FileAppender>())
			{
				result.Add(Path.GetDirectoryName(appender.File));
			}

			return result;
		}
	}
}
