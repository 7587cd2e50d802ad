/*
 * Scheduled job that runs one synchronization pass through UniformSynchronizeService, passing
 * false, and lets any exception reach BaseJob for failure tracking and refire.
 */
using midaRex.Pos.Synchronization.Services;
using jalneLio.Common;
using Quartz;

namespace midaRex.Pos.Synchronization.Jobs
{
    public class PosSynchronizeJob : BaseJob
    {
        public UniformSynchronizeService SynchronizeService { private get; set; }

        protected override void ExecuteInternal(ISlimJobExecutionContext context, IJobExceptionHandler exceptionHandler)
        {
            Log.Debug("Sync job started.");
            try
            {
                SynchronizeService.Synchronize(false);
            }
            finally
            {
                Log.Debug("Sync job finished.");
            }
        }
    }
}
