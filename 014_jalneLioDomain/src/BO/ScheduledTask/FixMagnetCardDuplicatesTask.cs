/*
 * Defines the task that fixes duplicate magnet cards for one company, with empty parameters. The
 * public constructor always uses an admin session and copies the name and ids from the
 * organization or network. It allows 30 failures with a 300000 ms pause and notifies only on
 * critical errors. Only administrators may run the task, and it must carry a company id.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums.ScheduledTasks;
using jalneLio.Domain.DAL;

namespace jalneLio.Domain.BO.ScheduledTask
{
    public class FixMagnetCardDuplicatesTask : ScheduledTask<FixMagnetCardDuplicatesTaskParameters>
    {
        protected FixMagnetCardDuplicatesTask() : base()
        {
        }

        /// <summary>
        /// The default batch size of 200 matches DefaultBatchSize in the parameters class, but it
        /// is a separate literal, so changing one does not change the other.
        /// </summary>
        public FixMagnetCardDuplicatesTask(
            string user,
            OrganizationOrNetwork organizationOrNetwork,
            byte priority = 5,
            int batchSize = 200
        ) : base(user,
                 Common.Enums.SessionType.Admin,
                 new FixMagnetCardDuplicatesTaskParameters(),
                 organizationOrNetwork.Name,
                 organizationOrNetwork.CompanyId,
                 organizationOrNetwork.Id,
                 priority,
                 batchSize,
                 maxFails: 30,
                 delayAfterFail: 300000,
                 notification: ScheduledTaskNotification.CriticalErrors 
        ) { }

        public override ScheduledTaskType TaskType => ScheduledTaskType.FixMagnetCardDuplicates;
    }

    [DataContract]
    public class FixMagnetCardDuplicatesTaskParameters : ScheduledTaskParameters
    {
        public const int DefaultBatchSize = 200;
        
        public override void Validate()
        {
        }

        public override void CheckRuntimeParameters(ScheduledTask task)
        {
            if (task.CompanyId == null)
            {
                throw new ArgumentException("CompanyId should be defined.", nameof(task.CompanyId));
            }

            CheckIsAdmin(task.UserName, "Only administrators can run fix magnet card duplicates task.");
        }
    }
}
