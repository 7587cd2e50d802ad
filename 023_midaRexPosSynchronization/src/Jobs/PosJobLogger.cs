/*
 * Job logger for the bizJob area that also publishes metrics. GetPropertyValues must return its
 * values in the same order as the MessageTemplate placeholders, since each position fills the
 * placeholder at that position.
 */
using jalneLio.Common.Logging;

namespace midaRex.Pos.Synchronization.Jobs
{
    public class PosJobLogger : RequestLoggerWithTimer<JobLoggedParams>
    {
        public PosJobLogger(ILog log, string method) :
            base(log, method, publishMetrics: true, area: "bizJob")
        {
        }

        protected override string MessageTemplate => "{area} {executionTime} {method} {startAt} {status} {methodParams}";

        protected override object[] GetPropertyValues(long executionTime, string status)
        {
            return new object[]
            {
                Area,
                executionTime,
                Method,
                StartAt,
                status,
                GetLoggedMethodParamsAsStr()
            };
        }
    }
}
