/*
 * Usage states with implicit values: Enabled 0, Disabled 1 and EnabledManually 2.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Settings
{
	[DataContract]
	public enum MidaRexUsage
	{
		[EnumMember]
		Enabled,

		[EnumMember]
		Disabled,

		[EnumMember]
		EnabledManually
	}
}
