/*
 * Runs a job body inside a disposable job logger; an escaping exception is recorded on the logger
 * before being rethrown, and the logger is disposed either way.
 */
using jalneLio.Common.Logging;
using System;

namespace midaRex.Pos.Synchronization.Jobs
{
	public static class JobLogHelper
	{
		public static void LogJob(ILog log, Type jobType, Action<PosJobLogger> action)
		{
			using (var jobLogger = new PosJobLogger(log, jobType.Name))
			{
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
}
