/*
 * Job that writes the application version and time zone to the log through ConfigurationHelper
 * each time it runs.
 */
using midaRex.Pos.Synchronization.Jobs;
using jalneLio.Common.PC.Config;

namespace Quarimex.Pos.Host.Jobs
{
    public sealed class LogVersionJob : BaseJob
    {
        protected override void ExecuteInternal(ISlimJobExecutionContext context, jalneLio.Common.IJobExceptionHandler exceptionHandler)
        {
            ConfigurationHelper.LogVersionAndTimeZone();
        }
    }
}
