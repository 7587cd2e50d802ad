/*
 * Synchronisation modes, with FullSync at zero and therefore the default value.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Settings
{
	[DataContract]
	public enum PosSyncMode
	{
		[EnumMember]
		FullSync,
		[EnumMember]
		SyncVisitedGuests,
		[EnumMember]
		DoNotSync,
	}
}
