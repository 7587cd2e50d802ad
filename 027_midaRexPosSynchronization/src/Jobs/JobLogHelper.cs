/*
 * Runs a job body inside a fresh JobLogger that is disposed when the body ends. An exception
 * escaping the body is recorded on the logger and then rethrown unchanged, so the scheduler still
 * receives it.
 */
using System;
using jalneLio.Common.Logging;

namespace midaRex.Pos.Synchronization.Jobs
{
    public static class JobLogHelper
    {
        public static void LogJob(ILog log, Type jobType, Action<JobLogger> action)
        {
            using (JobLogger jobLogger = new JobLogger(log, jobType.Name))
            {
                try
                {
                    action.Invoke(jobLogger);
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
