/*
 * Defines the system-events transfer scheduled task, which has an int value result, and an empty
 * parameter type whose validation and runtime check do nothing.
 */
using jalneLio.Common.Enums.ScheduledTasks;
using System.Runtime.Serialization;

namespace jalneLio.Domain.BO.ScheduledTask
{
	/// <summary>
	/// Задача по переносу системных сообщений
	/// </summary>
	public class TransferSystemEventsTask : ScheduledTaskWithValueTypeResult<TransferSystemEventsTaskParameters, int>
	{
		private const int SystemEventsBatchSize = 1000;

		protected TransferSystemEventsTask()
		{
		}

		public override ScheduledTaskType TaskType => ScheduledTaskType.TransferSystemEvents;
	}

	[DataContract]
	public class TransferSystemEventsTaskParameters : ScheduledTaskParameters
	{
		public override void Validate()
		{
		}

		public override void CheckRuntimeParameters(ScheduledTask task)
		{
		}
	}
}
