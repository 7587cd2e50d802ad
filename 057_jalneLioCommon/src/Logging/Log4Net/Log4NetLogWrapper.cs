/*
 * Adapts a log4net logger to the project's ILog, ILogInfo and ILogDebug interfaces. log4net cannot
 * fill message templates, so GetMessage writes the template followed by the raw values. Error
 * calls whose exception reports Warn through IExceptionLogLevel are written at Warn instead. The
 * Debug and Info template overloads check the level before building text, while the Warn, Error,
 * Fatal and Trace overloads build it every time.
 */
using System;
using System.Text;
using jalneLio.Common.Exceptions;

namespace jalneLio.Common.Logging.Log4Net
{
	public class Log4NetLogWrapper: ILog, ILogInfo, ILogDebug
	{
		private readonly log4net.ILog log;

		public Log4NetLogWrapper(log4net.ILog log)
		{
			this.log = log;
			// Taken once as a snapshot. IfInfo uses it while the Info methods ask log4net on each
			// call, so the two can differ after a level change or an assignment.
			IsInfoEnabled = log.IsInfoEnabled;
		}

		#region ILog implementation

		public void Trace(string message)
		{
			Log4NetUtils.Trace(log, message);
		}

		public void Trace(string messageTemplate, params object[] propertyValues)
		{
			Log4NetUtils.Trace(log, GetMessage(messageTemplate, propertyValues));
		}

		public void Debug(string message)
		{
			log.Debug(message);
		}

		public void Debug(string message, Exception exception)
		{
			log.Debug(message, exception);
		}

		public void Debug(string messageTemplate, params object[] propertyValues)
		{
			if (log.IsDebugEnabled)
			{
				log.Debug(GetMessage(messageTemplate, propertyValues));
			}
		}

		public void Debug(Exception exception, string messageTemplate, params object[] propertyValues)
		{
			if (log.IsDebugEnabled)
			{
				log.Debug(GetMessage(messageTemplate, propertyValues), exception);
			}
		}

		public bool IsDebugEnabled
		{
			get { return log.IsDebugEnabled; }
		}

		public bool IsInfoEnabled { get; set; }

		public void Info(string message)
		{
			if (log.IsInfoEnabled)
			{
				log.Info(message);
			}
		}

		public void Info(string message, Exception exception)
		{
			if (log.IsInfoEnabled)
			{
				log.Info(message, exception);
			}
		}

		public void Info(string messageTemplate, params object[] propertyValues)
		{
			if (log.IsInfoEnabled)
			{
				log.Info(GetMessage(messageTemplate, propertyValues));
			}
		}

		public void Info(Exception exception, string messageTemplate, params object[] propertyValues)
		{
			if (log.IsInfoEnabled)
			{
				log.Info(GetMessage(messageTemplate, propertyValues), exception);
			}
		}

		public void Warn(string message)
		{
			log.Warn(message);
		}

		public void Warn(string message, Exception exception)
		{
			log.Warn(message, exception);
		}

		public void Warn(string messageTemplate, params object[] propertyValues)
		{
			log.Warn(GetMessage(messageTemplate, propertyValues));
		}

		public void Warn(Exception exception, string messageTemplate, params object[] propertyValues)
		{
			log.Warn(GetMessage(messageTemplate, propertyValues), exception);
		}

		public void Error(string message)
		{
			log.Error(message);
		}

		public void Error(string message, Exception exception)
		{
			// ApiExceptions from the ValidationError factories, and CommonArgumentException by
			// default, carry Warn, so they end up as warnings.
			if (exception is IExceptionLogLevel exceptionlogLevel && exceptionlogLevel.LogLevel == ApiExceptionLogLevel.Warn)
				log.Warn(message, exception);
			else
				log.Error(message, exception);
		}

		/// <summary>
		/// No exception is passed here, so the level is never lowered.
		/// </summary>
		public void Error(string messageTemplate, params object[] propertyValues)
		{
			log.Error(GetMessage(messageTemplate, propertyValues));
		}

		public void Error(Exception exception, string messageTemplate, params object[] propertyValues)
		{
			if (exception is IExceptionLogLevel exceptionlogLevel && exceptionlogLevel.LogLevel == ApiExceptionLogLevel.Warn)
				log.Warn(GetMessage(messageTemplate, propertyValues), exception);
			else
				log.Error(GetMessage(messageTemplate, propertyValues), exception);
		}

		public void Fatal(string message)
		{
			log.Fatal(message);
		}

		public void Fatal(string message, Exception exception)
		{
			log.Fatal(message, exception);
		}

		public void Fatal(string messageTemplate, params object[] propertyValues)
		{
			log.Fatal(GetMessage(messageTemplate, propertyValues));
		}

		public void Fatal(Exception exception, string messageTemplate, params object[] propertyValues)
		{
			log.Fatal(GetMessage(messageTemplate, propertyValues), exception);
		}

		#endregion

		#region ILogExtended implementation

		/// <summary>
		/// No property context is kept. The null returned is accepted by a using statement.
		/// </summary>
		public IDisposable TryPushProperty(string key, string value)
		{
			return null;
		}

		/// <summary>
		/// Returns null when disabled, so callers can skip work with a null-conditional call.
		/// </summary>
		public ILogDebug IfDebug => IsDebugEnabled ? this : null;

		public ILogInfo IfInfo => IsInfoEnabled ? this : null;

		/// <summary>
		/// log4net's ILog has no trace flag, so the level is checked on the underlying logger each
		/// time.
		/// </summary>
		public bool IsTraceEnabled => log.Logger.IsEnabledFor(log4net.Core.Level.Trace);

		#endregion
		
		/// <summary>
		/// For example, template "{id} {name}" with values 5 and null gives Template:[{id} {name}]
		/// Values:[5][]. A null value appends nothing between its brackets.
		/// </summary>
		private static string GetMessage(string messageTemplate, object[] propertyValues)
		{
			// For Log4Net, only messages supported
			var sb = new StringBuilder();
						
			sb.Append("Template:[");
			sb.Append(messageTemplate);
			sb.Append("] Values:");
			foreach (var propertyValue in propertyValues)
			{
				sb.Append("[");
				sb.Append(propertyValue);
				sb.Append("]");
			}
			
			return sb.ToString();
		}
	}
}
