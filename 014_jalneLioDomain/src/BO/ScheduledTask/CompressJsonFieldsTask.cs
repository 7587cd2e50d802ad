/*
 * A scheduled task of type CompressJsonFields that carries CompressJsonFieldsTaskParameters
 * through the generic ScheduledTask base.
 */
using jalneLio.Common.Enums.ScheduledTasks;

namespace jalneLio.Domain.BO.ScheduledTask
{
	public class CompressJsonFieldsTask : ScheduledTask<CompressJsonFieldsTaskParameters>
	{
		protected CompressJsonFieldsTask() { }

		public override ScheduledTaskType TaskType => ScheduledTaskType.CompressJsonFields;
	}
}
