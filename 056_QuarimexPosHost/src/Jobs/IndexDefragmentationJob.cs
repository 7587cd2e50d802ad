/*
 * A scheduled job that passes the shared session manager to a defragmentation worker, which the
 * job factory must set before execution.
 */
using jalneLio.Common.DBManagement;
using jalneLio.Common.Hibernate.PeriodicalTasks;

namespace Quarimex.Pos.Host.Jobs
{
	sealed internal class IndexDefragmentationJob : BaseJob
	{
		internal IIndexDefragmentationWorker IndexDefragmentationWorker { private get; set; }
		protected override void ExecuteInternal(ISlimJobExecutionContext context, IJobExceptionHandler exceptionHandler)
		{
			IndexDefragmentationWorker.Run(SessionManager);
		}
	}
}
