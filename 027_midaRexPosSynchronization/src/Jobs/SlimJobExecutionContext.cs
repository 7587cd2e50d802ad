/*
 * Immutable carrier of the attempt number, job name and cancellation token that BaseJob needs, so
 * jobs can be run from Quartz or from any caller that builds one.
 */
using System.Threading;

namespace midaRex.Pos.Synchronization.Jobs
{
    public class SlimJobExecutionContext : ISlimJobExecutionContext
    {
        public SlimJobExecutionContext(int refireCount, string jobName, CancellationToken cancellationToken)
        {
            RefireCount = refireCount;
            JobName = jobName;
            CancellationToken = cancellationToken;
        }

        public int RefireCount { get; }

        public string JobName { get; }

        public CancellationToken CancellationToken { get; }
    }
}
