/*
 * Provides a timed logger for each job run and a helper that wraps a job body in one.
 */
using System;
using Quartz;
using jalneLio.Common.Logging;

namespace jalneLio.Common.Hibernate.PeriodicalTasks.Logging
{
	public class JobLogger : RequestLoggerWithTimer<JobLoggedParams>
	{
		/// <summary>
		/// Each logger gets a fresh GUID as its request id and the area "bizJob".
		/// </summary>
		public JobLogger(ILog log, string method) : base(log, method, Guid.NewGuid().ToString(), true, "bizJob") {}

		protected override string MessageTemplate => "{area} {executionTime} {method} {startAt} {status} {methodParams}";

		protected override object[] GetPropertyValues(long executionTime, string status) => new object[] { Area, executionTime, Method, StartAt, status, GetLoggedMethodParamsAsStr() };
	}

	public enum JobLoggedParams
	{
		Attempt = 1,
	}

	public static class JobLogHelper
	{
		public static void LogJob(ILog log, Type jobType, Action<JobLogger> action)
		{
			// Any exception from the action is recorded on the logger and rethrown, and the using
			// block disposes the logger either way.
			using (var logger = new JobLogger(log, jobType.Name))
			{
				try
				{
					action(logger);
				}
				catch (Exception ex)
				{
					logger.SetException(ex);
					throw;
				}
			}
		}
	}
}
