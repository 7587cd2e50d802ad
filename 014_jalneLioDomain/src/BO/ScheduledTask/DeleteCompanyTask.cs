/*
 * Declares the scheduled task that deletes a company and produces a company deletion result.
 */
using jalneLio.Common.Enums.ScheduledTasks;
using jalneLio.Service.Contracts.Data.ScheduledTask;

namespace jalneLio.Domain.BO.ScheduledTask
{
    public class DeleteCompanyTask : ScheduledTask<DeleteCompanyTaskParameters, CompanyDeletionResult>
    {
        protected DeleteCompanyTask() : base()
        {
        }

        public override ScheduledTaskType TaskType => ScheduledTaskType.DeleteCompany;

        /// <summary>
        /// Passes the task itself so the parameters can check its company, organization, stage and
        /// user.
        /// </summary>
        public override void CheckParameters()
        {
            TaskParameters.CheckRuntimeParameters(this);
        }
    }
}
