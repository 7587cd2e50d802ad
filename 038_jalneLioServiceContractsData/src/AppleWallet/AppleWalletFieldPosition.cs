/*
 * Positions for a field on an Apple Wallet pass, from Header 0 to BackSide 4, with implicit
 * values.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.AppleWallet
{
	[DataContract]
	public enum AppleWalletFieldPosition
	{
		[EnumMember]
		Header,

		[EnumMember]
		Primary,

		[EnumMember]
		Secondary,

		[EnumMember]
		Auxilary,

		[EnumMember]
		BackSide
	}
}
