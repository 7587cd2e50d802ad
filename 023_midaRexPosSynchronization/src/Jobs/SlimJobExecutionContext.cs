/*
 * Immutable set of run data handed to BaseJob subclasses in place of the Quartz context, whose
 * token can carry the execution time limit. The short constructor leaves Scheduler and TriggerKey
 * null.
 */
using System.Threading;
using Quartz;

namespace midaRex.Pos.Synchronization.Jobs
{
    public class SlimJobExecutionContext : ISlimJobExecutionContext
    {
        public SlimJobExecutionContext(int refireCount, string jobName, CancellationToken cancellationToken)
            : this(refireCount, jobName, cancellationToken, null, null)
        {
        }

        public SlimJobExecutionContext(
            int refireCount,
            string jobName,
            CancellationToken cancellationToken,
            IScheduler scheduler,
            TriggerKey triggerKey)
        {
            RefireCount = refireCount;
            JobName = jobName;
            CancellationToken = cancellationToken;
            Scheduler = scheduler;
            TriggerKey = triggerKey;
        }

        public int RefireCount { get; }

        public string JobName { get; }

        public CancellationToken CancellationToken { get; }

        public IScheduler Scheduler { get; }

        public TriggerKey TriggerKey { get; }
    }
}
