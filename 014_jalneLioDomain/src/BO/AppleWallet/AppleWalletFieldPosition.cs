/*
 * Where a field sits on a wallet pass, from the header through the primary, secondary and
 * auxiliary areas to the back side.
 */
using System.Runtime.Serialization;

namespace jalneLio.Domain.BO.AppleWallet
{
	[DataContract]
	public enum AppleWalletFieldPosition
	{
		[EnumMember]
		Header = 0,

		[EnumMember]
		Primary = 1,

		[EnumMember]
		Secondary = 2,

		[EnumMember]
		Auxilary = 3,

		[EnumMember]
		BackSide = 4
	}
}
