/*
 * Records an exception reported by a job: it sets the exception on the shared JobLogger and keeps
 * it as LastException, which BaseJob reads for success and refire.
 */
using System;
using jalneLio.Common.Hibernate.PeriodicalTasks.Logging;

namespace jalneLio.Common.Hibernate.PeriodicalTasks
{
	public sealed class JobExceptionHandler : IJobExceptionHandler
	{
		private readonly JobLogger jobLogger;

		public Exception LastException { get; private set; }

		public JobExceptionHandler(JobLogger jobLogger)
		{
			this.jobLogger = jobLogger;
		}

		public void Fire(Exception ex)
		{
			jobLogger.SetException(ex);
			LastException = ex;
		}
	}
}
