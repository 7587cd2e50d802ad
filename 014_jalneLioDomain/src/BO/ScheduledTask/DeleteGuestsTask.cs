/*
 * Defines the scheduled task that physically deletes guests. Its public constructor always uses an
 * admin session and takes the company name, company id and organization or network id from the
 * given organization or network. It wraps the mode and the retry count into new parameters and
 * requests notification of all events.
 */
using jalneLio.Common.Enums.ScheduledTasks;
using jalneLio.Service.Contracts.Data.Guests;

namespace jalneLio.Domain.BO.ScheduledTask
{
    public class DeleteGuestsTask : ScheduledTask<DeleteGuestsTaskParameters>
    {
        protected DeleteGuestsTask() : base()
        {
        }

        /// <summary>
        /// By default the task gets priority 5, batches of 1000, a maxFails of 30 and a 300000 ms
        /// pause after a failure.
        /// </summary>
        public DeleteGuestsTask(
            string user,
            OrganizationOrNetwork organizationOrNetwork,
            DeleteGuestsMode mode,
            int allowedFailsToKeepStage = DeleteGuestsTaskParameters.DefaultAllowedFailsToKeepStage,
            byte priority = 5,
            int batchSize = DeleteGuestsTaskParameters.DefaultBatchSize,
            int maxFails = 30,
            int delayAfterFail = 300000 /*5 min*/,
            string description = null,
            int? waitLockTimeout = null,
            int? waitForTaskId = null,
            ScheduledTaskComplexity complexity = ScheduledTaskComplexity.Default /*100 units*/,
            string emails = null
        ) : base(user, 
                 Common.Enums.SessionType.Admin,
                 new DeleteGuestsTaskParameters(mode, allowedFailsToKeepStage),
                 organizationOrNetwork.Name, 
                 organizationOrNetwork.CompanyId,
                 organizationOrNetwork.Id,
                 priority,
                 batchSize,
                 maxFails,
                 delayAfterFail,
                 description,
                 waitLockTimeout,
                 waitForTaskId,
                 complexity,
                 notification: ScheduledTaskNotification.All,
                 emails
        ) { }

        public override ScheduledTaskType TaskType => ScheduledTaskType.DeleteGuests;
    }
}
