/*
 * Data-contract device family, where AppleDevice is 0 and AndroidDevice is 1.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.AppleWallet
{
	[DataContract]
	public enum DeviceType
	{
		[EnumMember]
		AppleDevice,
		[EnumMember]
		AndroidDevice
	}
}
