/*
 * Enabled is zero, so an unset MidaRexUsage value reads as Enabled.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Settings
{
	[DataContract]
	public enum MidaRexUsage
	{
		[EnumMember]
		Enabled = 0x0,
		[EnumMember]
		Disabled = 0x1,
		[EnumMember]
		EnabledManually = 0x2
	}
}
