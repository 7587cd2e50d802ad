/*
 * Which guests a delete covers: only the logically deleted ones (0) or all of them (1).
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
	[DataContract]
	public enum DeleteGuestsMode
	{
		[EnumMember]
		OnlyLogicallyDeleted,

		[EnumMember]
		All
	}
}
