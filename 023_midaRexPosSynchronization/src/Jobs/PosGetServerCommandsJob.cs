/*
 * Job that processes server commands through ServerCommandsService with the run's cancellation
 * token, which BaseJob links to the scheduler token and the time limit. The debug start and finish
 * messages frame the call even when it throws.
 */
using midaRex.Pos.Synchronization.Services;
using jalneLio.Common;
using jalneLio.Common.Logging;

namespace midaRex.Pos.Synchronization.Jobs
{
    public class PosGetServerCommandsJob : BaseJob
    {
        public ServerCommandsService ServerCommandsService { private get; set; }

        protected override void ExecuteInternal(ISlimJobExecutionContext context, IJobExceptionHandler exceptionHandler)
        {
            try
            {
                Log.Debug("PosGetServerCommandsJob job started.");
                ServerCommandsService.ProcessServerCommands(context.CancellationToken);
            }
            finally
            {
                Log.Debug("PosGetServerCommandsJob job finished.");
            }
        }
    }
}
