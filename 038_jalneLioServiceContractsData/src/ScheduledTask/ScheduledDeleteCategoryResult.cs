/*
 * Per-step counters reported by a scheduled category deletion.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
	[DataContract]
	public class ScheduledDeleteCategoryResult
	{
		/// <summary>
		/// This counter and the final one are short, so they hold at most 32767; the others are
		/// int.
		/// </summary>
		[DataMember]
		public short MarkAsDeletedCategoryProcessedCount { get; set; }

		[DataMember]
		public int MaskUpdatingCategoryProcessedCount { get; set; }

		[DataMember]
		public int DeletedSliCategoryProcessedCount { get; set; }

		[DataMember]
		public int DeletedMessagesSubscriptionCategoryProcessedCount { get; set; }

		[DataMember]
		public int UpdatedGuestExtraDataCount { get; set; }

		[DataMember]
		public short FinalCategoryProcessedCount { get; set; }
	}
}
