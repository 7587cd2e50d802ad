/*
 * Job-flavoured request logger: each instance gets a new Guid and the "bizJob" area, and writes
 * one structured line per job run.
 */
using System;
using jalneLio.Common.Logging;

namespace midaRex.Pos.Synchronization.Jobs
{
    public class JobLogger : RequestLoggerWithTimer<JobLoggedParams>
    {
        public JobLogger(ILog log, string method) : base(log, method, Guid.NewGuid().ToString(), true, "bizJob")
        {
        }

        protected override string MessageTemplate
            => "{area} {executionTime} {method} {startAt} {status} {methodParams}";

        /// <summary>
        /// The array order must match the placeholders in MessageTemplate, because values are bound
        /// to them by position.
        /// </summary>
        protected override object[] GetPropertyValues(long executionTime, string status)
        {
            return new object[] {Area, executionTime, Method, StartAt, status, GetLoggedMethodParamsAsStr() };
        }
    }
}
