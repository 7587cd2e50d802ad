/*
 * Byte-coded pause, cancel and resume commands for scheduled tasks; zero matches no member.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
	[DataContract]
	public enum ScheduledTaskOperationType : byte
	{
		[EnumMember]
		Pause = 1,
		[EnumMember]
		Cancel = 2,
		[EnumMember]
		Resume = 3
	}
}
