/*
 * Data-contract enum choosing the Android pass format; each member is marked EnumMember.
 */
using System.Runtime.Serialization;

namespace jalneLio.Domain.BO.AppleWallet
{
	[DataContract]
	public enum AndroidPassType
	{
		[EnumMember]
		GooglePay = 0,

		[EnumMember]
		WalletPasses = 1
	}
}
