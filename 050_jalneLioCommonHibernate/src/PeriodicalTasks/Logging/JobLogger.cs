/*
 * Request logger for jobs, under the "bizJob" area, with the job type name as the method.
 * GetPropertyValues returns values in the order of the MessageTemplate placeholders.
 */
using jalneLio.Common.Logging;

namespace jalneLio.Common.Hibernate.PeriodicalTasks.Logging
{
	public class JobLogger : RequestLoggerWithTimer<JobLoggedParams>
	{
		protected override string MessageTemplate => "{area} {executionTime} {method} {startAt} {status} {methodParams}";

		public JobLogger(ILog log, string method)
			: base(log, method, addEmptyLines: true, "bizJob")
		{
		}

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
