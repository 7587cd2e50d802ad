/*
 * Runs an action inside a JobLogger that is disposed at the end. A thrown exception is set on the
 * logger and then rethrown.
 */
using System;
using jalneLio.Common.Logging;

namespace jalneLio.Common.Hibernate.PeriodicalTasks.Logging
{
	public static class JobLogHelper
	{
		public static void LogJob(ILog log, Type jobType, Action<JobLogger> action)
		{
			using JobLogger jobLogger = new JobLogger(log, jobType.Name);
			try
			{
				action(jobLogger);
			}
			catch (Exception exception)
			{
				jobLogger.SetException(exception);
				throw;
			}
		}
	}
}
