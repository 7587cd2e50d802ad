/*
 * Defines the task that turns off guest category masks for a company, and its parameters, which
 * hold no data. Before the task runs, the company must be set and must not be in the middle of
 * converting to masks. The user must also be support or an administrator.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums.ScheduledTasks;
using jalneLio.Domain.DAL;
using jalneLio.Service.Contracts.Data.ScheduledTask;

namespace jalneLio.Domain.BO.ScheduledTask
{
    public class DisableGuestCategoryMasksUsageTask : ScheduledTask<DisableGuestCategoryMasksUsageTaskParameters, GuestCategoryChangeModeExecResult>
    {
        public DisableGuestCategoryMasksUsageTask() : base()
        {
        }

        public override ScheduledTaskType TaskType => ScheduledTaskType.DisableGuestCategoryMasksUsage;
    }

    [DataContract]
    public class DisableGuestCategoryMasksUsageTaskParameters : ScheduledTaskParameters
    {
        public const int DefaultBatchSize = 500;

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

            // Only ConvertingToMasks is refused; any other mode reported for the company passes.
            if (currentMode == GuestCategoryMasksUsage.ConvertingToMasks)
            {
                throw new InvalidOperationException(
                    $"Incorrect guest category masks usage mode {currentMode} for current task.");
            }

            // The role check runs last, after the database read of the mode.
            CheckIsAdminOrSupport(task.UserName, "Only support or administrators can change guest category masks usage mode.");
        }
    }
}
