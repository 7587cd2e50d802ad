/*
 * Collects exceptions a job reports without throwing: each Fire passes the exception to the job
 * logger and keeps it as LastException, which BaseJob reads for statistics and refire.
 */
using System;
using jalneLio.Common;

namespace midaRex.Pos.Synchronization.Jobs
{
    public sealed class JobExceptionHandler : IJobExceptionHandler
    {
        private readonly PosJobLogger posJobLogger;

        public Exception LastException { get; private set; }

        public JobExceptionHandler(PosJobLogger posJobLogger)
        {
            this.posJobLogger = posJobLogger;
        }

        public void Fire(Exception ex)
        {
            posJobLogger.SetException(ex);
            LastException = ex;
        }
    }
}
