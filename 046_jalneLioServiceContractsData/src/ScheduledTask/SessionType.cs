/*
 * Data-contract session categories, implicitly numbered zero through four, with Default as the
 * zero value.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
	[DataContract]
	public enum SessionType
	{
		[EnumMember]
		Default,
		[EnumMember]
		HalfTime,
		[EnumMember]
		ShortTime,
		[EnumMember]
		Reports,
		[EnumMember]
		LongRunning,
	}
}
