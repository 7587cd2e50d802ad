/*
 * Apple Wallet image slots; Icon, Logo and Strip each have a plain and a Retina variant, numbered
 * 0 to 5.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.AppleWallet
{
	[DataContract]
	public enum AppleWalletImageType
	{
		[EnumMember]
		Icon,
		[EnumMember]
		IconRetina,
		[EnumMember]
		Logo,
		[EnumMember]
		LogoRetina,
		[EnumMember]
		Strip,
		[EnumMember]
		StripRetina
	}
}
