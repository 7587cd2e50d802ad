/*
 * Byte-backed operations on a scheduled task, starting at 1, so 0 names no operation.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ScheduledTask {
	[DataContract]
	public enum ScheduledTaskOperationType : byte {
		[EnumMember]
		Pause = 1,

		[EnumMember]
		Cancel = 2,

		[EnumMember]
		Resume = 3,

		[EnumMember]
		Restore = 4
	}
}
