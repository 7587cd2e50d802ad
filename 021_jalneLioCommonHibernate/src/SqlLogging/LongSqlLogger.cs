/*
 * Logs commands whose run time, measured from the context's start tick, is strictly greater than a
 * threshold. Each entry holds the SQL, up to 30 parameter values and, above a second threshold,
 * the current stack trace. Output goes through LongSqlRequestLogger at info level.
 */
using System.Data;
using System;
using System.Text;
using jalneLio.Common.Logging;
using jalneLio.Common.Hibernate.SessionFactory;

namespace jalneLio.Common.Hibernate.SqlLogging
{
    /// <summary>Логгер запросов в SQL-сервер с длительностью выполнения больше указанной</summary>
    public class LongSqlLogger : ISqlLogger
    {
        private readonly ILog log = DaldeZaLogManager.GetLogger("LongSql");
        private readonly bool enabled;
        private readonly int longSqlThresholdMs;
        private readonly int? veryLongSqlThresholdMs;

        private const int LoggedParamsMax = 30;

        /// <param name="longSqlThresholdMs">Порог для длительности запроса, 
        /// все запросы выполняющиеся больше этого времени будут записаны в лог. 0 или меньше - не логировать.</param>
        /// <param name="veryLongSqlThresholdMs">Дополнительный порог. Если запрос выполняется дольше этого времени, то в лог будет записан StackTrace</param>
        public LongSqlLogger(int longSqlThresholdMs, int? veryLongSqlThresholdMs)
        {
            this.enabled = longSqlThresholdMs > 0;
            this.longSqlThresholdMs = longSqlThresholdMs;
            // A null second threshold becomes 0, which turns stack traces off, because the
            // stack-trace flag requires a positive threshold.
            this.veryLongSqlThresholdMs = veryLongSqlThresholdMs ?? 0;
        }

        public void Log(IDbCommand cmd, SqlLoggingContext context)
        {
            if(!enabled || !log.IsInfoEnabled)
                return;

            Int32 execPeriod = Environment.TickCount - context.StartTick;
            if(execPeriod > longSqlThresholdMs)
            {
                // With thresholds of 500 and 5000, a 500 ms command is not logged, an 800 ms
                // command is logged without a stack trace, and a 6000 ms command is logged with
                // one.
                bool includeStackTrace = veryLongSqlThresholdMs > 0 && execPeriod > veryLongSqlThresholdMs;
                LogInfo(cmd, execPeriod, context.StartAt, log, includeStackTrace, LoggedParamsMax);
            }
        }

        private static void LogInfo(IDbCommand cmd, int execPeriod, DateTime startAt, ILog log, bool includeStackTrace, int loggedParamsMax)
        {
            var msg = new StringBuilder();

            msg.Append("Long task took ").Append(execPeriod).AppendLine(" ms:")
                .AppendLine(cmd.CommandText.TrimWithEllipsis(2000));

            int i = 0;
            foreach(IDataParameter p in cmd.Parameters)
            {
                // Parameters are labelled by position as @p0, @p1 and so on, not by their own
                // names; a null value appends nothing after the equals sign.
                msg.Append("@p").Append(i++).Append(" = ").Append(p.Value?.ToString().TrimWithEllipsis(1000)).Append(", ");
                // The counter is incremented before this check, so the 30th parameter is written
                // and "..." follows it, even when it was the last one.
                if(i >= loggedParamsMax)
                {
                    msg.Append("...");
                    break;
                }
            }

            if(includeStackTrace)
            {
                msg.AppendLine();
                msg.Append(Environment.StackTrace.TrimEnd(' '));
            }

            var loggerLong = new LongSqlRequestLogger(log);
            loggerLong.AddMessage(execPeriod, startAt, msg.ToString());
        }
    }
}
