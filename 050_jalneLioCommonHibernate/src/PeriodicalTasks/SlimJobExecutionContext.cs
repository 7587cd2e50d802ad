/*
 * Immutable snapshot of what a job needs from one execution: refire count, job name, scheduler and
 * cancellation token. It is built directly or from a Quartz context.
 */
using System.Threading;
using Quartz;

namespace jalneLio.Common.Hibernate.PeriodicalTasks
{
	public class SlimJobExecutionContext : ISlimJobExecutionContext
	{
		public int RefireCount { get; }

		public string JobName { get; }

		public IScheduler Scheduler { get; }

		public CancellationToken CancellationToken { get; }

		public SlimJobExecutionContext(int refireCount, string jobName, IScheduler scheduler, CancellationToken cancellationToken)
		{
			RefireCount = refireCount;
			JobName = jobName;
			Scheduler = scheduler;
			CancellationToken = cancellationToken;
		}

		/// <summary>
		/// Takes the name from the job detail key and uses a default token, which can never be
		/// cancelled.
		/// </summary>
		public SlimJobExecutionContext(IJobExecutionContext context)
			: this(context.RefireCount, context.JobDetail.Key.Name, context.Scheduler, default(CancellationToken))
		{
		}
	}
}
