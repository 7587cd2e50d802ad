/*
 * Distinguishes Apple from Android devices, with Apple as the zero default.
 */
namespace jalneLio.Domain.BO.AppleWallet
{
	public enum DeviceType
	{
		AppleDevice = 0,
		AndroidDevice = 1
	}
}
