/*
 * Records exceptions that a job reports: each Fire passes the exception to the job logger and
 * keeps only the most recent one, which BaseJob reads to decide success and refire.
 */
using System;
using jalneLio.Common;

namespace midaRex.Pos.Synchronization.Jobs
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
