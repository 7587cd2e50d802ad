/*
 * Formats one long-SQL record from the area "longSql", the execution time, the formatted start
 * time and the message, and writes it only when Log.IfInfo yields a non-null writer.
 */
using System;
using jalneLio.Common.Logging;

namespace jalneLio.Common.Hibernate.SqlLogging
{
    public class LongSqlRequestLogger : RequestLogger<EmptyParams>
    {
        public LongSqlRequestLogger(ILog log) 
            : base(log, "longSql")
        {
        }

        protected override string MessageTemplate => "{area}{executionTime}{startAt}{message}";

        public void AddMessage(Int32 executionTime, DateTime startAt, string message)
        {
            Log.IfInfo?.Info(MessageTemplate, Area, executionTime, RequestLogger.GetFormattedDate(startAt), message);
        }
    }
}
