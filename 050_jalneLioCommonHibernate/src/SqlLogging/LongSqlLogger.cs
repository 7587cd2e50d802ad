/*
 * Logs SQL commands that ran longer than a threshold, with their text and leading parameter
 * values. The current stack trace is added for commands above a second, higher threshold. Timing
 * uses Environment.TickCount against the start tick in SqlLoggingContext.
 */
using System;
using System.Data;
using System.Text;
using jalneLio.Common.Hibernate.SessionFactory;
using jalneLio.Common.Logging;

namespace jalneLio.Common.Hibernate.SqlLogging
{
	public class LongSqlLogger : ISqlLogger
	{
		private readonly bool enabled;

		private readonly ILog log = DaldeZaLogManager.GetLogger("LongSql");

		private readonly int longSqlThresholdMs;

		private readonly int? veryLongSqlThresholdMs;

		private const int LoggedParamsMax = 30;

		public LongSqlLogger(int longSqlThresholdMs, int? veryLongSqlThresholdMs)
		{
			// A threshold of zero or less turns the logger off.
			enabled = longSqlThresholdMs > 0;
			this.longSqlThresholdMs = longSqlThresholdMs;
			// A null very-long threshold becomes 0, which turns stack traces off.
			this.veryLongSqlThresholdMs = veryLongSqlThresholdMs ?? 0;
		}

		public void Log(IDbCommand cmd, SqlLoggingContext context)
		{
			if (!enabled || !log.IsInfoEnabled)
			{
				return;
			}
			// In milliseconds; e.g. start 1000 and now 1750 give 750, which is logged when
			// longSqlThresholdMs is 500.
			int execPeriod = Environment.TickCount - context.StartTick;
			if (execPeriod > longSqlThresholdMs)
			{
				bool includeStackTrace = veryLongSqlThresholdMs > 0 && execPeriod > veryLongSqlThresholdMs;
				LogInfo(cmd, execPeriod, context.StartAt, log, includeStackTrace, LoggedParamsMax);
			}
		}

		private static void LogInfo(IDbCommand cmd, int execPeriod, DateTime startAt, ILog log, bool includeStackTrace, int loggedParamsMax)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("Long task took ").Append(execPeriod).AppendLine(" ms:").AppendLine(cmd.CommandText.TrimWithEllipsis(2000));
			int paramIndex = 0;
			foreach (IDataParameter parameter in cmd.Parameters)
			{
				// Parameters are labelled @p0, @p1 and so on by position, not by their own names.
				// A null value prints as nothing.
				stringBuilder.Append("@p").Append(paramIndex++).Append(" = ")
					.Append(parameter.Value?.ToString().TrimWithEllipsis(1000))
					.Append(", ");
				// Once 30 parameters are written, "..." is appended and the loop stops, even when
				// exactly 30 exist.
				if (paramIndex >= loggedParamsMax)
				{
					stringBuilder.Append("...");
					break;
				}
			}
			if (includeStackTrace)
			{
				stringBuilder.AppendLine();
				stringBuilder.Append(Environment.StackTrace.TrimEnd(' '));
			}
			new LongSqlRequestLogger(log).AddMessage(execPeriod, startAt, stringBuilder.ToString());
		}
	}
}
