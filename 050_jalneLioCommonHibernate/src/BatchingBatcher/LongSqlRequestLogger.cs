/*
 * Writes one info line per slow SQL command. The template is filled with the "longSql" area, the
 * elapsed milliseconds, the start time formatted by the base GetFormattedDate, and the message
 * text.
 */
using System;
using jalneLio.Common.Logging;

namespace jalneLio.Common.Hibernate.BatchingBatcher
{
    public class LongSqlRequestLogger : RequestLogger<EmptyParams>
    {
        public LongSqlRequestLogger(ILog log) : base(log)
        {
        }

        protected override string Area
        {
            get { return "longSql"; }
        }

        protected override string MessageTemplate
        {
            get { return "{area} {executionTime} {startAt} {message}"; }
        }

        public void AddMessage(int executionTime, DateTime startAt, string message)
        {
            Log.Info(MessageTemplate, Area, executionTime, GetFormattedDate(startAt), message);
        }
    }
}
