/*
 * Job that sends stats and then metrics through PosMonitoringService. If sending stats throws, no
 * metrics are sent in that run, and the exception reaches BaseJob, which records it and may
 * refire.
 */
using midaRex.Pos.Synchronization.Services;
using jalneLio.Common;
using jalneLio.Common.Logging;

namespace midaRex.Pos.Synchronization.Jobs
{
    public class PosMonitoringJob : BaseJob
    {
        public PosMonitoringService PosMonitoringService { private get; set; }

        protected override void ExecuteInternal(ISlimJobExecutionContext context, IJobExceptionHandler exceptionHandler)
        {
            try
            {
                Log.Debug("PosMonitoringJob job started.");
                PosMonitoringService.SendStatsData();
                PosMonitoringService.SendMetricsData();
            }
            finally
            {
                Log.Debug("PosMonitoringJob job finished.");
            }
        }
    }
}
