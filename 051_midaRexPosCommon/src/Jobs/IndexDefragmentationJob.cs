/*
 * Quartz job that hands each run to an index defragmentation worker, which QuarimexPosJobFactory
 * injects after creating the job.
 */
using midaRex.Pos.Synchronization.Jobs;
using jalneLio.Common;
using jalneLio.Common.DBManagement;

namespace midaRex.Pos.Common.Jobs
{
    sealed class IndexDefragmentationJob : BaseJob
    {
        internal IIndexDefragmentationWorker IndexDefragmentationWorker { private get; set; }

        protected override void ExecuteInternal(ISlimJobExecutionContext context, IJobExceptionHandler exceptionHandler)
        {
            IndexDefragmentationWorker.Run();
        }

    }
}
