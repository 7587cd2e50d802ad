/*
 * Pairs a scheduled task id with its task type; the parameterless constructor leaves Id at 0 and
 * TaskType at its default.
 */
using jalneLio.Common.Enums.ScheduledTasks;

namespace jalneLio.Domain.DAL
{
    public class ScheduledTaskIdAndType
    {
        public ScheduledTaskIdAndType()
        {
        }

        public ScheduledTaskIdAndType(int taskId, ScheduledTaskType taskType)
        {
            this.Id = taskId;
            this.TaskType = taskType;
        }

        public int Id { get; set; }

        public ScheduledTaskType TaskType { get; set; }
    }
}
