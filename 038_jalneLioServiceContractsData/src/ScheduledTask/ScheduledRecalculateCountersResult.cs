/*
 * Reports the state of a counter recalculation run for data contract serialization. It holds the
 * date handled, the execution mode, how many items were processed and whether the run completed.
 * It also records the last creation time and the LastSliId reached.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
	[DataContract]
	public class ScheduledRecalculateCountersResult
	{
		/// <summary>
		/// Date is nullable but marked as required, so the member must be present in the payload
		/// even when its value is null.
		/// </summary>
		[DataMember(IsRequired = true)]
		public DateTime? Date { get; set; }

		[DataMember(IsRequired = false)]
		public RecalculateCountersExecutionMode ExecutionMode { get; set; }

		[DataMember(IsRequired = true)]
		public int Processed { get; set; }

		[DataMember(IsRequired = false)]
		public DateTime? LastWhenCreated { get; set; }

		[DataMember(IsRequired = false)]
		public Guid? LastSliId { get; set; }

		[DataMember(IsRequired = false)]
		public bool IsCompleted { get; set; }
	}
}
