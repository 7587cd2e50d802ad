/*
 * Job that runs one synchronization through UniformSynchronizeService, with false as the first
 * argument and the run's cancellation token. Exceptions reach BaseJob's error handling after the
 * finish debug message.
 */
using midaRex.Pos.Synchronization.Services;
using jalneLio.Common;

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
                SynchronizeService.Synchronize(false, context.CancellationToken);
            }
            finally
            {
                Log.Debug("Sync job finished.");
            }
        }
    }
}
