/*
 * Image slots for a wallet pass, each with a separate Retina variant.
 */
namespace jalneLio.Domain.BO.AppleWallet
{
	public enum AppleWalletImageType
	{
		Icon = 0,

		IconRetina = 1,

		Logo = 2,

		LogoRetina = 3,

		Strip = 4,

		StripRetina = 5
	}
}
