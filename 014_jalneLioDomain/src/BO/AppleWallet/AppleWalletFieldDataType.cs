/*
 * What a wallet pass field shows: balance, guest name, organization name or common content,
 * serializable as a data contract.
 */
using System.Runtime.Serialization;

namespace jalneLio.Domain.BO.AppleWallet
{
	[DataContract]
	public enum AppleWalletFieldDataType
	{
		[EnumMember]
		Balance = 0,

		[EnumMember]
		GuestName = 1,

		[EnumMember]
		OrganizationName = 2,

		[EnumMember]
		Common = 3
	}
}
