/*
 * Defines a job entry point whose context carries only refire count, job name, scheduler and
 * cancellation token.
 */
using System.Collections.Concurrent;
using System.Threading;
using Quartz;

namespace jalneLio.Common.Hibernate.PeriodicalTasks
{
    public interface ISlimJob
    {
        void Execute(ISlimJobExecutionContext context);
    }

    public interface ISlimJobExecutionContext
    {
        int RefireCount { get; }

        string JobName { get; }

        IScheduler Scheduler { get; }

        CancellationToken CancellationToken { get; }
    }
}
