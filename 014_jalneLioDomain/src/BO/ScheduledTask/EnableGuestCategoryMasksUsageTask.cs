/*
 * Defines the task that turns on guest category masks for a company, with empty parameters,
 * mirroring the disable task. Before the task runs, the company must be set and must not be
 * converting to links. The user must also be support or an administrator.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums.ScheduledTasks;
using jalneLio.Domain.DAL;
using jalneLio.Service.Contracts.Data.ScheduledTask;

namespace jalneLio.Domain.BO.ScheduledTask
{
    public class EnableGuestCategoryMasksUsageTask : ScheduledTask<EnableGuestCategoryMasksUsageTaskParameters, GuestCategoryChangeModeExecResult>
    {
        /// <summary>
        /// Only derived types can call this protected constructor, unlike the disable task, whose
        /// constructor is public.
        /// </summary>
        protected EnableGuestCategoryMasksUsageTask() : base()
        {
        }

        public override ScheduledTaskType TaskType => ScheduledTaskType.EnableGuestCategoryMasksUsage;
    }

    [DataContract]
    public class EnableGuestCategoryMasksUsageTaskParameters : ScheduledTaskParameters
    {
        public override void Validate()
        {
        }

        public override void CheckRuntimeParameters(ScheduledTask task)
        {
            if (task.CompanyId == null)
            {
                throw new ArgumentException("CompanyId should be defined.", nameof(task.CompanyId));
            }

            var currentMode = DALs.Company.GetGuestCategoryMasksUsage(task.CompanyId.Value);

            // Only ConvertingToLinks is refused; any other mode passes.
            if (currentMode == GuestCategoryMasksUsage.ConvertingToLinks)
            {
                throw new InvalidOperationException(
                    $"Incorrect guest category masks usage mode {currentMode} for current task.");
            }
                
            CheckIsAdminOrSupport(task.UserName, "Only support or administrators can change guest category masks usage mode.");
        }
    }
}
