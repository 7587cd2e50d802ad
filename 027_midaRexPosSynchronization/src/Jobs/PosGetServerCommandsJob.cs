/*
 * Scheduled job that asks ServerCommandsService to process server commands; the service is set by
 * property injection before the run.
 */
using midaRex.Pos.Synchronization.Services;
using jalneLio.Common;
using Quartz;

namespace midaRex.Pos.Synchronization.Jobs
{
    public class PosGetServerCommandsJob : BaseJob
    {
        public ServerCommandsService ServerCommandsService { private get; set; }

        protected override void ExecuteInternal(ISlimJobExecutionContext context, IJobExceptionHandler exceptionHandler)
        {
            try
            {
                Log.Debug($"{nameof(PosGetServerCommandsJob)} job started.");
                // Exceptions propagate to BaseJob, which counts the run as failed and may refire
                // it; the finally still logs the finish.
                ServerCommandsService.ProcessServerCommands();
            }
            finally
            {
                Log.Debug($"{nameof(PosGetServerCommandsJob)} job finished.");
            }
        }
    }
}
