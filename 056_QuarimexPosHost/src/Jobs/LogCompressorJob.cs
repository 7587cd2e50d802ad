/*
 * Job that calls LogsCompressor.CompressLogs each time it runs, compressing the log files.
 */
using midaRex.Pos.Synchronization.Jobs;
using jalneLio.Common.Logging;

namespace Quarimex.Pos.Host.Jobs
{
    public sealed class LogCompressorJob : BaseJob
    {
        protected override void ExecuteInternal(ISlimJobExecutionContext context,
                                                jalneLio.Common.IJobExceptionHandler exceptionHandler)
        {
            LogsCompressor.CompressLogs();
        }
    }
}
