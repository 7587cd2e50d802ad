/*
 * Android pass kinds as data-contract members, which serialize by name rather than by number.
 */
using System.Runtime.Serialization;
#pragma warning disable CS0618

namespace jalneLio.Service.Contracts.Data.AppleWallet
{
	[DataContract]
	public enum AndroidPassType
	{
		[EnumMember]
		GooglePay,
		[EnumMember]
		WalletPasses
	}
}
