/*
 * Declares the scheduled task for importing guests, which produces an import result; all of its
 * checks live in its parameters.
 */
using jalneLio.Common.Enums.ScheduledTasks;
using jalneLio.Service.Contracts.Data.ScheduledTask;

namespace jalneLio.Domain.BO.ScheduledTask
{
    public class ImportGuestsTask : ScheduledTask<ImportGuestsTaskParameters, ScheduledImportGuestsResult>
    {
        public ImportGuestsTask() : base()
        {
        }

        public override ScheduledTaskType TaskType => ScheduledTaskType.ImportGuests;
    }
}
