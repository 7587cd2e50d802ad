/*
 * Data kinds for Apple Wallet pass fields, as data-contract members with implicit values starting
 * at zero.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.AppleWallet
{
	[DataContract]
	public enum AppleWalletFieldDataType
	{
		[EnumMember]
		Balance,

		[EnumMember]
		GuestName,

		[EnumMember]
		OrganizationName,

		[EnumMember]
		Common
	}
}
