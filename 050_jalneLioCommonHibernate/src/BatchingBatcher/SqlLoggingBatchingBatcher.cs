/*
 * Extends the SQL Server batching batcher so that commands running longer than a configured number
 * of milliseconds get logged with their text and parameter values, plus the current stack trace
 * past a second threshold. Each execute method notes a start time and tick count, then runs the
 * base call. Only when enabled does it compare the elapsed ticks with the threshold and pass the
 * command to LogInfo. LogInfo builds the message and writes it through a new LongSqlRequestLogger
 * over the shared static "LongSql" log.
 */
using System;
using System.Text;
using NHibernate;
using NHibernate.AdoNet;
using NHibernate.Engine;

using System.Data;
using jalneLio.Common.Logging;

namespace jalneLio.Common.Hibernate.BatchingBatcher
{
    /// <summary>
    /// Listing IBatcher again makes the non-override public ExecuteNonQuery implement that
    /// interface member when NHibernate calls through IBatcher.
    /// </summary>
    public sealed class SqlLoggingBatchingBatcher : SqlClientBatchingBatcher, IBatcher
    {
        private readonly bool enabled;
        private readonly int longSqlThresholdMs;
        private readonly int? veryLongSqlThresholdMs;

        public SqlLoggingBatchingBatcher(ConnectionManager connectionManager, IInterceptor interceptor, bool enabled, int longSqlThresholdMs, int? veryLongSqlThresholdMs) : base(connectionManager, interceptor)
        {
            this.enabled = enabled;
            this.longSqlThresholdMs = longSqlThresholdMs;
            this.veryLongSqlThresholdMs = veryLongSqlThresholdMs;
        }

		public override IDataReader ExecuteReader(IDbCommand cmd)
        {
            var startAt = SystemTime.Now;
            var stopwatchBegin = Environment.TickCount;
            // Only the time until the reader is returned is measured; rows read afterwards by the
            // caller are not counted.
            var reader = base.ExecuteReader(cmd);
            if (!enabled)
                return reader;

            // The comparison is strict: with a 500 ms threshold a 500 ms call is skipped and a 501
            // ms call is logged. Elapsed time is read again for the log, so it can be slightly
            // higher.
            if (Environment.TickCount - stopwatchBegin > longSqlThresholdMs)
            {
                LogInfo(cmd, Environment.TickCount - stopwatchBegin, startAt);
            }

            return reader;
        }

        public int ExecuteNonQuery(IDbCommand cmd)
        {
            var startAt = SystemTime.Now;
            var stopwatchBegin = Environment.TickCount;
            var result = base.ExecuteNonQuery(cmd);
            if (!enabled)
                return result;

            if (Environment.TickCount - stopwatchBegin > longSqlThresholdMs)
            {
                LogInfo(cmd, Environment.TickCount - stopwatchBegin, startAt);
            }

            return result;
        }

        public void DoExecuteBatch(IDbCommand ps)
        {
            var startAt = SystemTime.Now;
            var stopwatchBegin = Environment.TickCount;
            base.ExecuteNonQuery(ps);
            if (!enabled)
                return;

            if (Environment.TickCount - stopwatchBegin > longSqlThresholdMs)
            {
                LogInfo(ps, Environment.TickCount - stopwatchBegin, startAt);
            }
        }

        private void LogInfo(IDbCommand cmd, int ms, DateTime startAt)
        {
            var parms = new StringBuilder();
            var countParms = 0;
            foreach (var param in cmd.Parameters)
            {
                parms.Append(string.Format("@p{0} = {1}, ", countParms++, ((System.Data.IDataParameter)param).Value));
                // At most 30 parameters are listed, and "..." follows the 30th even when there are
                // no more.
                if (countParms == 30)
                {
                    parms.Append("...");
                    break;
                }
            }
            // With a null threshold the lifted comparison is false, so no stack trace is added.
            if (veryLongSqlThresholdMs > 0 && ms > veryLongSqlThresholdMs)
            {
                parms.Append("\r\n");
                parms.Append(Environment.StackTrace);
            }
            var logger = new LongSqlRequestLogger(log);
            var message = string.Format("Long task took {0} ms:\r\n{1}\r\n{2}", 
                ms, 
                cmd.CommandText.TrimWithEllipsis(2000),
                parms.ToString().TrimEnd(' '));
            logger.AddMessage(ms, startAt, message);
        }

		private static readonly ILog log = DaldeZaLogManager.GetLogger("LongSql");

    }
}
