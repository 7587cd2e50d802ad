/*
 * Scheduled job that sends monitoring stats and then metrics through PosMonitoringService.
 */
using midaRex.Pos.Synchronization.Services;
using jalneLio.Common;
using Quartz;

namespace midaRex.Pos.Synchronization.Jobs
{
    public class PosMonitoringJob : BaseJob
    {
        public PosMonitoringService PosMonitoringService { private get; set; }

        protected override void ExecuteInternal(ISlimJobExecutionContext context, IJobExceptionHandler exceptionHandler)
        {
            try
            {
                Log.Debug($"{nameof(PosMonitoringJob)} job started.");
                PosMonitoringService.SendStatsData();
                // If sending stats throws, metrics are not sent in this run; the exception reaches
                // BaseJob, which may refire the whole job.
                PosMonitoringService.SendMetricsData();
            }
            finally
            {
                Log.Debug($"{nameof(PosMonitoringJob)} job finished.");
            }
        }
    }
}
