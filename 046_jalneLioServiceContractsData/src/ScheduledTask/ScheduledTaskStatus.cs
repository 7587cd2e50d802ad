/*
 * Byte-coded scheduled task status, numbered implicitly from New at zero to Failed at eight, so
 * inserting a member mid-list would shift every later value.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
	[DataContract]
	public enum ScheduledTaskStatus : byte
	{
		[EnumMember]
		New,
		[EnumMember]
		InProgress,
		[EnumMember]
		Idle,
		[EnumMember]
		Completed,
		[EnumMember]
		Delayed,
		[EnumMember]
		Cancelled,
		[EnumMember]
		Aborted,
		[EnumMember]
		Paused,
		[EnumMember]
		Failed,
	}
}
