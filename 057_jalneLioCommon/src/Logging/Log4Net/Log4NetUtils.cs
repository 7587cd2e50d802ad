/*
 * Provides log4net helpers: registering the exstack pattern, writing at Trace level, and raising
 * or lowering a named logger's level.
 */
using System.Reflection;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace jalneLio.Common.Logging.Log4Net
{
	public static class Log4NetUtils
	{
		/// <summary>
		/// Call this after log4net is configured, because only appenders that exist now get the
		/// converter. ActivateOptions re-parses each layout's pattern so exstack takes effect.
		/// </summary>
		public static void RegisterExceptionStackTraceConverter()
		{
			var hierarchies = LogManager.GetAllRepositories();
			foreach (var hierarchy in hierarchies)
			{
				foreach (var appender in hierarchy.GetAppenders())
				{
					var skeleton = appender as AppenderSkeleton;
					if (skeleton is null)
						continue;

					var patternLayout = skeleton.Layout as PatternLayout;
					if (patternLayout != null)
					{
						patternLayout.AddConverter("exstack", typeof(ExceptionStackTraceConverter));
						patternLayout.ActivateOptions();
					}
				}
			}
		}

		public static void Trace(this log4net.ILog log, string message)
		{
			// log4net's ILog has no Trace method, so the event goes straight to the logger with no
			// caller boundary type.
			log.Logger.Log(null, log4net.Core.Level.Trace, message, null);
		}
		
		public static void TraceFormat(this log4net.ILog log, string format, params object[] args)
		{
			log.Trace(string.Format(format, args));
		}


		public static void DisableLog(string logName)
		{
			// DisableLog only raises the level to Warn, so warnings and errors still pass.
			// EnableLog lowers it to All.
			var loggerRepository = LogManager.GetRepository(Assembly.GetCallingAssembly());
			if (loggerRepository.GetLogger(logName) is Logger logger)
				logger.Level = log4net.Core.Level.Warn;
		}

		public static void EnableLog(string logName)
		{
			var loggerRepository = LogManager.GetRepository(Assembly.GetCallingAssembly());
			if (loggerRepository.GetLogger(logName) is Logger logger)
				logger.Level = log4net.Core.Level.All;
		}
	}
}
