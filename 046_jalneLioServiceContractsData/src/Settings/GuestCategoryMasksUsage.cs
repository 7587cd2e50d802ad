/*
 * Four states of guest category mask usage, with explicit values from zero to three.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Settings
{
	[DataContract]
	public enum GuestCategoryMasksUsage
	{
		[EnumMember]
		Disabled = 0,
		[EnumMember]
		ConvertingToMasks = 1,
		[EnumMember]
		ConvertingToLinks = 2,
		[EnumMember]
		Enabled = 3
	}
}
