/*
 * Logs, at info level through a LongSqlRequestLogger, each SQL command that ran longer than a
 * threshold or failed. Duration is the TickCount elapsed since the context was created. The
 * message holds the truncated command text, a limited number of parameter values and the
 * diagnostics summary, plus a stack trace when a second, higher threshold is exceeded.
 */
using System;
using System.Text;
using jalneLio.Common.Hibernate.SessionFactory;
using jalneLio.Common.Logging;

namespace jalneLio.Common.Hibernate.SqlLogging
{
	public class LongSqlLogger : ISqlLogger
	{
		private readonly ILog log = DaldeZaLogManager.GetLogger("LongSql", "DAL");
		private readonly bool enabled;
		private readonly int longSqlThresholdMs;
		private readonly int? veryLongSqlThresholdMs;
		private const int LoggedParamsMax = 30;

		public LongSqlLogger(int longSqlThresholdMs, int? veryLongSqlThresholdMs)
		{
			// A threshold of zero or less disables this logger entirely, even for failed commands.
			enabled = longSqlThresholdMs > 0;
			this.longSqlThresholdMs = longSqlThresholdMs;
			// Null becomes 0, and a threshold of 0 never adds a stack trace.
			this.veryLongSqlThresholdMs = veryLongSqlThresholdMs ?? 0; 
		}

		public void Log(System.Data.IDbCommand cmd, SqlLoggingContext context)
		{
			if (!enabled || !log.IsInfoEnabled)
				return;
			var execPeriod = Environment.TickCount - context.StartTick;
			if (execPeriod > longSqlThresholdMs || context.Failed)
				LogInfo(cmd, execPeriod, context.StartAt, log,
					includeStackTrace: veryLongSqlThresholdMs > 0 && execPeriod > veryLongSqlThresholdMs, LoggedParamsMax,
					context.Diagnostics?.ToString());
		}

		private static void LogInfo(System.Data.IDbCommand cmd, int execPeriod, DateTime startAt, ILog log, 
			bool includeStackTrace, int loggedParamsMax, string stages = null)
		{
			var sb = new StringBuilder();
			sb.Append("Long task took ").Append(execPeriod).AppendLine(" ms:")
				.AppendLine(cmd.CommandText.TrimWithEllipsis(2000));
			var cnt = 0;
			foreach (System.Data.IDataParameter sqlParam in cmd.Parameters)
			{
				sb.Append("@p").Append(cnt++).Append(" = ").Append(sqlParam.Value?.ToString().TrimWithEllipsis(1000)).Append(", ");
				// With a limit of 30, @p0 through @p29 are appended, then "..." is added and the
				// loop stops, even when there are exactly 30 parameters.
				if (cnt < loggedParamsMax)
					continue;
				sb.Append("...");
				break;
			}
			if (stages != null)
				sb.AppendLine().AppendLine(stages);
			if (includeStackTrace)
			{
				sb.AppendLine();
				sb.Append(Environment.StackTrace.TrimEnd(' '));
			}
			using (var requestLogger = new LongSqlRequestLogger(log))
				requestLogger.AddMessage(execPeriod, startAt, sb.ToString());
		}
	}
}
