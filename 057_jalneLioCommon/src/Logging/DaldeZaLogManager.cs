/*
 * Centralizes logger creation behind a replaceable ILog manager and fans log calls out to several
 * loggers. SetLogsPath points log4net at a config file and an output directory, and records those
 * paths in a static list that LogsCompressor reads back through GetAllLogsPathInfo. Every
 * GetLogger variant wraps its logger in a ReinitializableLogContainer whose factory lambda reads
 * the current manager. While holding is on, the container is also kept in a shared list so
 * SetLogManager can initialize it again when the manager is swapped. LogContainer forwards each
 * call to a list of loggers, and LogExtensions adds timing, formatting, chunking and null-tolerant
 * helpers on ILog.
 */
namespace jalneLio.Common.Logging
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Threading.Tasks;
	using log4net;
	using log4net.Config;
	using Brarovo.Framework.Common;
	using Common;
	
	public static class DaldeZaLogManager
	{
		/// <summary>
		/// Guards LoggersManaged and the reset of holdLoggersInMemory; SetLogManager,
		/// WrapLoggerAndManage and ClearLoggersManaged all take it.
		/// </summary>
		private static readonly object LockObject = new object();
		/// <summary>
		/// Grows with every SetLogsPath or AddLogConfig call and nothing in this class removes
		/// entries; duplicates are kept here and only collapsed later by LogsCompressor's HashSet.
		/// </summary>
		private static readonly List<LogsPathInfo> LogsConfigurations = new List<LogsPathInfo>();
		/// <summary>
		/// Containers handed out while holding is on. SetLogManager calls Initialize on each of
		/// them again after replacing the manager, and every factory lambda reads LogManager at
		/// call time, so a factory that runs again resolves against the new manager.
		/// </summary>
		private static readonly IList<ReinitializableLogContainer> LoggersManaged = new List<ReinitializableLogContainer>();
		/// <summary>
		/// Starts true, and once ClearLoggersManaged sets it false nothing in this class sets it
		/// back. From then on new containers are not tracked, and a later SetLogManager does not
		/// initialize them again.
		/// </summary>
		private static bool holdLoggersInMemory = true;
		private const string FullSqlLoggerName = "FullSqlLogger";

		private const int HoldLoggersInMemoryMinutes = 5;
		private static ILogManager LogManager
		{
			// Fails fast with ApplicationException when read before SetLogManager, so any factory
			// lambda that runs before that point throws.
			get { return logManager ?? throw new ApplicationException("Log Manager not initialized"); }
		}

		private static ILogManager logManager;

		/// <summary>
		/// Creates logsDir if it is missing and publishes the directory and file-name prefix as
		/// log4net global properties before configuring, so the XML config can read them when it is
		/// applied. It then configures from the file and records the paths for later compression.
		/// </summary>
		public static void SetLogsPath(string logConfigPath, string logsDir, string logsFileNamePrefix = "")
		{
			var xmlConfigPath = new FileInfo(logConfigPath);
			if (!Directory.Exists(logsDir))
			{
				Directory.CreateDirectory(logsDir);
			}

			log4net.GlobalContext.Properties[CommonConstants.LogsBasePathGlobalContextVariable] = logsDir;
			log4net.GlobalContext.Properties[CommonConstants.LogsFileNamePrefixGlobalContextVariable] = logsFileNamePrefix;
			// GetCallingAssembly selects the repository of the assembly that invoked SetLogsPath,
			// not this library's own.
			log4net.Config.XmlConfigurator.Configure(log4net.LogManager.GetRepository(Assembly.GetCallingAssembly()), xmlConfigPath);
			AddLogConfig(new LogsPathInfo(logConfigPath, logsDir));

		}

		/// <summary>
		/// Writes both locations to System.Diagnostics.Trace and appends without a lock or a
		/// duplicate check.
		/// </summary>
		public static void AddLogConfig(LogsPathInfo pathInfo)
		{
			System.Diagnostics.Trace.WriteLine($"LogConfigPath = {Path.Combine(pathInfo.ConfigFileDirectory, pathInfo.ConfigFileName)}");
			System.Diagnostics.Trace.WriteLine($"Logs will be written to {pathInfo.OutputFileDirectory}");

			LogsConfigurations.Add(pathInfo);
		}

		public static List<LogsPathInfo> GetAllLogsPathInfo()
		{
			// Returns a copy, so callers can enumerate or modify the result without affecting the
			// registered list.
			return new List<LogsPathInfo>(LogsConfigurations);
		}

		/// <summary>
		/// Swaps the manager and initializes the tracked containers again, all under the lock. With
		/// true, tracking continues for five more minutes before a background continuation clears
		/// the list; with false it stops at once. The parameter shadows the static field, so the
		/// continuation qualifies the field by class name to read its value at that later moment.
		/// </summary>
		public static void SetLogManager(ILogManager logMng, bool holdLoggersInMemory)
		{
			lock (LockObject)
			{
				logManager = logMng;
				foreach (var logger in LoggersManaged)
				{
					logger.Initialize();
				}
			}

			if (holdLoggersInMemory)
			{
				// Fire-and-forget: the delayed task is not awaited, and it clears only if the
				// field is still true when the delay ends.
				Task.Delay(TimeSpan.FromMinutes(HoldLoggersInMemoryMinutes))
					.ContinueWith(t =>
					{
						if (DaldeZaLogManager.holdLoggersInMemory)
						{
							ClearLoggersManaged();
						}
					});
			}
			else
			{
				ClearLoggersManaged();
			}
		}

		/// <summary>
		/// Builds a managed container around a factory that resolves by type. A non-empty area is
		/// pushed as the area property; the returned scope handle is not kept, so nothing here
		/// disposes it.
		/// </summary>
		public static ILog GetLogger(Type type, string area = null)
		{
			var log = WrapLoggerAndManage(() => LogManager.GetLogger(type));
			if (!string.IsNullOrEmpty(area))
			{
				log.TryPushArea(area);
			}
			return log;
		}

		public static ILog GetLogger(string name, string area = null)
		{
			var log = WrapLoggerAndManage(() => LogManager.GetLogger(name));
			if (!string.IsNullOrEmpty(area))
			{
				log.TryPushArea(area);
			}
			return log;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static ILog GetLogger<T>(string area = null)
		{
			return GetLogger(typeof(T), area);
		}

		/// <summary>
		/// Returns null instead of throwing for any exception raised while building the logger, for
		/// instance the ApplicationException from LogManager if the factory runs before
		/// SetLogManager.
		/// </summary>
		public static ILog GetLoggerOrNull(Type type, string area = null)
		{
			try
			{
				return GetLogger(type, area);
			}
			catch
			{
				return null;
			}
		}

		public static ILog GetLoggerOrNull(string name, string area = null)
		{
			try
			{
				return GetLogger(name, area);
			}
			catch
			{
				return null;
			}
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static ILog GetLoggerOrNull<T>(string area = null)
		{
			return GetLoggerOrNull(typeof(T), area);
		}

		/// <summary>
		/// Unlike the other named loggers, this one gets no area property.
		/// </summary>
		public static ILog GetFullSqlLogger()
		{
			return WrapLoggerAndManage(() => LogManager.GetLogger(FullSqlLoggerName));
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static ILog GetAppleWalletLogger()
		{
			return GetLogger("AppleWalletLogger", "Notifications");
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static ILog GetGooglePayLogger()
		{
			return GetLogger("GooglePayLogger", "Notifications");
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static ILog GetLoyaltyTraceLogger()
		{
			return GetLogger("LoyaltyTraceLogger", "LoyaltyEngine");
		}

		/// <summary>
		/// Tracks the container only while holding is on, and initializes it immediately either
		/// way.
		/// </summary>
		private static ILog WrapLoggerAndManage(Func<ILog> loggerFactory)
		{
			var logger = new ReinitializableLogContainer(loggerFactory);
			if (holdLoggersInMemory)
			{
				lock (LockObject)
				{
					LoggersManaged.Add(logger);
				}
			}
			logger.Initialize();
			return logger;
		}

		/// <summary>
		/// Turns tracking off for good and drops every reference this class holds to containers
		/// already handed out.
		/// </summary>
		private static void ClearLoggersManaged()
		{
			lock (LockObject)
			{
				holdLoggersInMemory = false;
				LoggersManaged.Clear();
			}
		}
	}

	/// <summary>
	/// Broadcasts each log call to every logger in the list it was given, in list order.
	/// </summary>
	public class LogContainer : ILog, ILogInfo, ILogDebug
	{
		internal readonly IList<ILog> loggers;

		public LogContainer(IList<ILog> loggers)
		{
			this.loggers = loggers;

			// The debug and trace flags are computed once here and only from Log4NetLogWrapper
			// entries, so a list without any wrapper never forwards Trace or Debug. Example: a
			// wrapper with debug off plus another logger with debug on gives IsDebugEnabled false.
			isDebugEnabled = loggers.OfType<Log4Net.Log4NetLogWrapper>().Any(logger => logger.IsDebugEnabled);
			isInfoEnabled = loggers.OfType<Log4Net.Log4NetLogWrapper>().Any(logger => logger.IsInfoEnabled);
			IsTraceEnabled = loggers.OfType<Log4Net.Log4NetLogWrapper>().Any(logger => logger.IsTraceEnabled);
		}

		/// <summary>
		/// Trace and Debug are gated on the cached flags, while Info, Warn, Error and Fatal are
		/// forwarded unconditionally and left to each inner logger to filter.
		/// </summary>
		public void Trace(string message)
		{
			if (IsTraceEnabled)
			{
				foreach (var l in loggers)
				{
					l.Trace(message);
				}
			}
		}

		public void Trace(string messageTemplate, params object[] propertyValues)
		{
			if (IsTraceEnabled)
			{
				foreach (var l in loggers)
				{
					l.Trace(messageTemplate, propertyValues);
				}
			}
		}

		public void Debug(string message)
		{
			if (IsDebugEnabled)
			{
				foreach (var l in loggers)
				{
					l.Debug(message);
				}
			}
		}
		public void Debug(string messageTemplate, params object[] propertyValues)
		{
			if (IsDebugEnabled)
			{
				foreach (var l in loggers)
				{
					l.Debug(messageTemplate, propertyValues);
				}
			}
		}

		private bool isDebugEnabled;
		public bool IsDebugEnabled { get { return isDebugEnabled; } }

		private bool isInfoEnabled;
		/// <summary>
		/// Unlike the other flags this one can be set. The value is pushed to every inner logger
		/// and the flag is then recomputed from all of them, not just Log4NetLogWrapper entries, so
		/// it reads back false if no inner logger kept true.
		/// </summary>
		public bool IsInfoEnabled
		{
			get { return isInfoEnabled; }
			set
			{
				foreach (var logger in loggers)
				{
					logger.IsInfoEnabled = value;
				}
				isInfoEnabled = loggers.Any(logger => logger.IsInfoEnabled);
			}
		}

		public void Info(string message)
		{
			foreach (var l in loggers)
			{
				l.Info(message);
			}
		}
		public void Info(string messageTemplate, params object[] propertyValues)
		{
			foreach (var l in loggers)
			{
				l.Info(messageTemplate, propertyValues);
			}
		}

		public void Warn(string message)
		{
			foreach (var l in loggers)
			{
				l.Warn(message);
			}
		}
		public void Warn(string message, Exception exception)
		{
			foreach (var l in loggers)
			{
				l.Warn(message, exception);
			}
		}

		public void Warn(string messageTemplate, params object[] propertyValues)
		{
			foreach (var l in loggers)
			{
				l.Warn(messageTemplate, propertyValues);
			}
		}
		public void Warn(Exception exception, string messageTemplate, params object[] propertyValues)
		{
			foreach (var l in loggers)
			{
				l.Warn(exception, messageTemplate, propertyValues);
			}
		}

		public void Error(string message)
		{
			foreach (var l in loggers)
			{
				l.Error(message);
			}
		}
		public void Error(string message, Exception exception)
		{
			foreach (var l in loggers)
			{
				l.Error(message, exception);
			}
		}

		public void Error(string messageTemplate, params object[] propertyValues)
		{
			foreach (var l in loggers)
			{
				l.Error(messageTemplate, propertyValues);
			}
		}

		public void Error(Exception exception, string messageTemplate, params object[] propertyValues)
		{
			foreach (var l in loggers)
			{
				l.Error(exception, messageTemplate, propertyValues);
			}
		}

		public void Fatal(string message)
		{
			foreach (var l in loggers)
			{
				l.Fatal(message);
			}
		}
		public void Fatal(string message, Exception exception)
		{
			foreach (var l in loggers)
			{
				l.Fatal(message, exception);
			}
		}
		public void Fatal(string messageTemplate, params object[] propertyValues)
		{
			foreach (var l in loggers)
			{
				l.Fatal(messageTemplate, propertyValues);
			}
		}
		public void Fatal(Exception exception, string messageTemplate, params object[] propertyValues)
		{
			foreach (var l in loggers)
			{
				l.Fatal(exception, messageTemplate, propertyValues);
			}
		}

		/// <summary>
		/// Pushes the property on every inner logger and bundles the non-null handles. It returns
		/// null when no logger produced one; a using block over the result still works because
		/// using skips null.
		/// </summary>
		public IDisposable TryPushProperty(string key, string value)
		{
			var disposables = new List<IDisposable>();
			foreach (var l in loggers)
			{
				var disposable = l.TryPushProperty(key, value);
				if (disposable != null)
				{
					disposables.Add(disposable);
				}
			}

			if (disposables.Count > 0)
			{
				return new DisposableContainer(disposables);
			}

			return null;
		}

		/// <summary>
		/// Returning this or null lets callers write log.IfDebug?.Debug(...) and skip building the
		/// message when the level is off.
		/// </summary>
		public ILogDebug IfDebug => IsDebugEnabled ? this : null;
		public ILogInfo IfInfo => IsInfoEnabled ? this : null;
		public bool IsTraceEnabled { get; }

		/// <summary>
		/// Disposes the collected handles in the order the loggers produced them; an exception from
		/// one stops the rest.
		/// </summary>
		private class DisposableContainer : IDisposable
		{
			private readonly IList<IDisposable> disposables;

			public DisposableContainer(IList<IDisposable> disposables)
			{
				this.disposables = disposables;
			}

			public void Dispose()
			{
				foreach (var d in disposables)
				{
					d.Dispose();
				}
			}
		}
	}

	public static class LogExtensions
	{
		/// <summary>
		/// Times operationFunc with Stopwatch ticks and converts the limit to ticks as seconds
		/// times Stopwatch.Frequency. With Frequency 10,000,000 and a 2-second limit, a run of
		/// 25,000,000 ticks exceeds 20,000,000 and is reported as 25,000,000 * 1000 / 10,000,000 =
		/// 2500 ms, truncated by integer division. The description func runs only when a warning is
		/// written, and an exception from the operation propagates without logging.
		/// </summary>
		public static TResult LogSlowOperation<TResult>(
			this ILog log, Func<TResult> operationFunc, Func<string> operationDescriptionFunc, TimeSpan limitTimeSpan)
		{
			var startOperationTime = System.Diagnostics.Stopwatch.GetTimestamp();
			var result = operationFunc.Invoke();
			var operationDurationTicks = System.Diagnostics.Stopwatch.GetTimestamp() - startOperationTime;
			if (operationDurationTicks > limitTimeSpan.TotalSeconds * System.Diagnostics.Stopwatch.Frequency)
			{
				var operationDuration = operationDurationTicks * 1000 / System.Diagnostics.Stopwatch.Frequency;
				log.Warn(LogSlowOperationTemplate, LogSlowOperationArea, operationDuration,
					$"LogSlowOperation: ({operationDescriptionFunc.Invoke()}) took too long ({operationDuration} ms.) ");
			}
			return result;
		}

		/// <summary>
		/// Same as the overload above, but passes state into both delegates so callers need not
		/// capture locals in their lambdas.
		/// </summary>
		public static TResult LogSlowOperation<TState, TResult>(
			this ILog log, TState state, Func<TState, TResult> operationFunc, Func<TState, string> operationDescriptionFunc, TimeSpan limitTimeSpan)
		{
			var startOperationTime = System.Diagnostics.Stopwatch.GetTimestamp();
			var result = operationFunc.Invoke(state);
			var operationDurationTicks = System.Diagnostics.Stopwatch.GetTimestamp() - startOperationTime;
			if (operationDurationTicks > limitTimeSpan.TotalSeconds * System.Diagnostics.Stopwatch.Frequency)
			{
				var operationDuration = operationDurationTicks * 1000 / System.Diagnostics.Stopwatch.Frequency;
				log.Warn(LogSlowOperationTemplate, LogSlowOperationArea, operationDuration,
					$"LogSlowOperation: ({operationDescriptionFunc.Invoke(state)}) took too long ({operationDuration} ms.) ");
			}
			return result;
		}


		/// <summary>
		/// Measures from a start time the caller supplies, using SystemTime.NowOffset rather than a
		/// Stopwatch, and a duration equal to the limit is not reported. The "0" format rounds the
		/// milliseconds, so 1234.6 ms prints as 1235.
		/// </summary>
		public static void LogExecutionTimeIfLong(this ILog log, string operationDescription, DateTimeOffset startOperationTime,
			TimeSpan limitTimeSpan)
		{
			var operationTimeSpan = SystemTime.NowOffset.Subtract(startOperationTime);
			if (operationTimeSpan <= limitTimeSpan)
			{
				return;
			}

			const string operationExecTemplate = "{area} {executionTime} {message}";
			string operationExecTimestamp = operationTimeSpan.TotalMilliseconds.ToString("0");

			log.Warn(operationExecTemplate, LogSlowOperationArea, operationExecTimestamp,
				$"LogSlowOperation: ({operationDescription}) took too long ({operationExecTimestamp} ms.)");
		}


		/// <summary>
		/// Writes at Info level whatever the duration.
		/// </summary>
		public static void LogExecutionTime(this ILog log, string operationDescription, DateTimeOffset startOperationTime)
		{
			const string operationExecTemplate = "{executionTime} {message}";
			var operationTimeSpan = SystemTime.NowOffset.Subtract(startOperationTime);
			string operationExecTimestamp = operationTimeSpan.TotalMilliseconds.ToString("0");
			log.Info(operationExecTemplate, operationExecTimestamp, $"Operation: ({operationDescription}) took ({operationExecTimestamp} ms.)");
		}
		/// <summary>
		/// Extensions which are using string.Format because not using template propertyValues params as they are just a pass through them.
		/// </summary>
		public static void DebugFormat(this ILogDebug log, string format, params object[] args)
		{
			// Only this helper checks the level before formatting; the others always run
			// string.Format, which throws FormatException when the format references more
			// arguments than were supplied.
			if (log.IsDebugEnabled) log.Debug(string.Format(format, args));
		}
		public static void WarnFormat(this ILog log, string format, params object[] args)
		{
			log.Warn(string.Format(format, args));
		}
		public static void InfoFormat(this ILogInfo log, string format, params object[] args)
		{
			log.Info(string.Format(format, args));
		}
		public static void ErrorFormat(this ILog log, Exception exception, string format, params object[] args)
		{
			log.Error(string.Format(format, args), exception);
		}
		public static void ErrorFormat(this ILog log, string format, params object[] args)
		{
			log.Error(string.Format(format, args));
		}

		/// <summary>
		/// Returns the handle so the caller can end the area scope. It may be null, as LogContainer
		/// returns when no inner logger produced a handle.
		/// </summary>
		public static IDisposable TryPushArea(this ILog log, string area)
		{
			return log.TryPushProperty("area", area);
		}

		/// <summary>
		/// Этот метод добавляет в лог сквозные свойства: корреляционный id, XUniqueID, organizationId и crmId.
		///
		/// Это сделано из расчета, что пользовательский айдишник будет проходить сквозь все логгеры и сервера автоматически,
		/// но если этого не происходит для какого-то компонента, то в нейм спейс логгера для этого компонента
		/// можно вызвать этот метод, чтобы он добавлял эти свойства в лог.
		/// </summary>
		public static void TryPushThroughProperties(this ILog log)
		{
			// Each property is pushed only when its source holds a value. The returned handles are
			// dropped, so the properties are never removed here.
			if (log == null) return;

			if (ThroughCorrelationId.IsValueCreated)
				log.TryPushProperty("correlationId", ThroughCorrelationId.CorrelationIdString);
			if (ThroughXUniqueId.IsValueCreated)
				log.TryPushProperty("XUniqueID", ThroughXUniqueId.XUniqueId);
			if (ThroughOrganizationId.OrganizationId.Value != null)
				log.TryPushProperty("organizationId", ThroughOrganizationId.OrganizationId.Value);
			if (ThroughOrganizationId.CrmId.Value != null)
				log.TryPushProperty("crmId", ThroughOrganizationId.CrmId.Value);
		}

		private static readonly string[] notDefined = {"null"};
		/// <summary>
		/// Writes each item on its own line prefixed by a space. A null sequence becomes the single
		/// line " null", and an empty one appends nothing.
		/// </summary>
		public static System.Text.StringBuilder AppendSequence(this System.Text.StringBuilder sb, IEnumerable<object> items)
		{
			if (items == null)
			{
				items = notDefined;
			}
			foreach (var item in items)
			{
				sb.AppendLine(" " + item);
			}
			return sb;
		}


		private const string LogExecutionTimeTemplate = "{executionTime} {message}";
		private const string LogSlowOperationTemplate = "{area} {executionTime} {message}";
		private const string LogSlowOperationArea = "slowOperation";
		private const string DefaultSeparator = ", ";
		private const string LogLevelWarn = "Warn";
		private const string LogLevelError = "Error";

		/// <summary>
		/// messageTemplate is used as a string.Format format, and its first argument receives the
		/// joined GUID list; the list may be split across several entries to keep each under the
		/// size limit.
		/// </summary>
		public static void WarnSplitByElasticLimit(this ILog log, string messageTemplate, IReadOnlyCollection<Guid> values, string separator = DefaultSeparator)
		{
			LogSplitByElasticLimit(log, LogLevelWarn, null, messageTemplate, values, separator);
		}

		public static void ErrorSplitByElasticLimit(this ILog log, Exception exception, string messageTemplate, IReadOnlyCollection<Guid> values, string separator = DefaultSeparator)
		{
			LogSplitByElasticLimit(log, LogLevelError, exception, messageTemplate, values, separator);
		}

		private static void LogSplitByElasticLimit(ILog log, string logLevel, Exception exception, string messageTemplate, IReadOnlyCollection<Guid> values, string separator)
		{
			if (log == null) throw new ArgumentNullException(nameof(log));
			if (string.IsNullOrEmpty(messageTemplate)) throw new ArgumentException($"'{nameof(messageTemplate)}' cannot be null or empty.", nameof(messageTemplate));
			if (values == null) throw new ArgumentNullException(nameof(values));
			if (separator == null) throw new ArgumentNullException(nameof(separator));

			const int logLimit = 100000;
			// A GUID in default string form is 36 characters, plus one separator, so this counts
			// how many fit beside the template within 100,000 characters. Example: a 40-character
			// template with ", " gives (100000 - 40) / 38 = 2630. A template of 100,000 characters
			// or more makes the count zero or negative.
			var maxIdsListLength = (logLimit - messageTemplate.Length) / (36 + separator.Length);
			foreach (var chunk in values.Chunkify(maxIdsListLength))
			{
				// The public wrappers pass only the two level constants; any other string throws.
				switch (logLevel)
				{
					case LogLevelWarn:
						log.WarnFormat(messageTemplate, string.Join(separator, chunk));
						break;
					case LogLevelError:
						// Picks the ErrorFormat overload that attaches the exception only when one
						// was given.
						if (exception == null)
							log.ErrorFormat(messageTemplate, string.Join(separator, chunk));
						else
							log.ErrorFormat(exception, messageTemplate, string.Join(separator, chunk));
						break;
					default:
						throw new ArgumentOutOfRangeException(nameof(logLevel), logLevel, null);
				}
			}
		}

		/// <summary>
		/// The Try helpers below do nothing when log is null, so callers may pass the result of
		/// GetLoggerOrNull directly.
		/// </summary>
		public static void TryInfo(this ILog log, string message)
		{
			log?.Info(message);
		}

		public static void TryInfoEventWasStarted(this ILog log, string eventMarker)
		{
			log?.Info($"{eventMarker} was started");
		}
		/// <summary>
		/// The ExtendedLogger overloads pass this extension's own name as an extra argument. The
		/// EntityIdBasedLogger overloads without an entity id cast to ExtendedLogger to make that
		/// same call.
		/// </summary>
		public static void TryInfoEventWasStarted(this ExtendedLogger log, string eventMarker)
		{
			log?.Info($"{eventMarker} was started", nameof(TryInfoEventWasStarted));
		}
		public static void TryInfoEventWasStarted<T>(this EntityIdBasedLogger<T> log, string eventMarker)
		{
			((ExtendedLogger)log)?.Info($"{eventMarker} was started", nameof(TryInfoEventWasStarted));
		}

		public static void TryInfoEventWasStarted<T>(this EntityIdBasedLogger<T> log, string eventMarker, T entityId)
		{
			log?.Info(entityId, $"{eventMarker} was started");
		}

		public static void TryInfoEventWasSuccessfullyCompleted(this ILog log, string eventMarker)
		{
			log?.Info($"{eventMarker} was successfully completed");
		}
		public static void TryInfoEventWasSuccessfullyCompleted(this ExtendedLogger log, string eventMarker)
		{
			log?.Info($"{eventMarker} was successfully completed", nameof(TryInfoEventWasSuccessfullyCompleted));
		}
		public static void TryInfoEventWasSuccessfullyCompleted<T>(this EntityIdBasedLogger<T> log, string eventMarker)
		{
			((ExtendedLogger)log)?.Info($"{eventMarker} was successfully completed", nameof(TryInfoEventWasSuccessfullyCompleted));
		}

		public static void TryInfoEventWasSuccessfullyCompleted<T>(this EntityIdBasedLogger<T> log, string eventMarker, T entityId)
		{
			log?.Info(entityId, $"{eventMarker} was successfully completed");
		}

		public static void TryWarnCompletedWithErrors(this ILog log, string eventMarker)
		{
			log?.Warn($"{eventMarker} was completed with some errors");
		}
		public static void TryWarnCompletedWithErrors(this ExtendedLogger log, string eventMarker)
		{
			log?.Warn($"{eventMarker} was completed with some errors", nameof(TryWarnCompletedWithErrors));
		}
		public static void TryWarnCompletedWithErrors<T>(this EntityIdBasedLogger<T> log, string eventMarker)
		{
			((ExtendedLogger)log)?.Warn($"{eventMarker} was completed with some errors", nameof(TryWarnCompletedWithErrors));
		}

		public static void TryDebug(this ILog log, string message)
		{
			log?.Debug(message);
		}

		public static void TryWarn(this ILog log, string message)
		{
			log?.Warn(message);
		}

		public static void TryError(this ILog log, string message)
		{
			log?.Error(message);
		}

		/// <summary>
		/// The plain ILog variant puts the message first and the exception second, while the
		/// ExtendedLogger variants put the exception first.
		/// </summary>
		public static void TryErrorEventWasStopped(this ILog log, string eventMarker, Exception e)
		{
			log?.Error($"{eventMarker} was stopped with error", e);
		}
		public static void TryErrorEventWasStopped(this ExtendedLogger log, string eventMarker, Exception e)
		{
			log?.Error(e, $"{eventMarker} was stopped with error", nameof(TryErrorEventWasStopped));
		}
		public static void TryErrorEventWasStopped<T>(this EntityIdBasedLogger<T> log, string eventMarker, Exception e)
		{
			((ExtendedLogger)log)?.Error(e, $"{eventMarker} was stopped with error", nameof(TryErrorEventWasStopped));
		}

		public static void TryErrorEventWasStopped<T>(this EntityIdBasedLogger<T> log, string eventMarker, Exception e, T entityId)
		{
			log?.Error(e, entityId, $"{eventMarker} was stopped with error");
		}

		public static void TryError(this ILog log, string message, Exception e)
		{
			log?.Error(message, e);
		}
	}
}
