namespace jalneLio.Domain.BO
{
	/// <summary>
	/// Stored as a byte; keep existing values fixed.
	/// </summary>
	public enum MagnetCardType : byte
	{
		Default = 0,

		// Google pay
		GooglePay = 1,

		// Apple wallet, ранее назывался Passbook.
		AppleWallet = 2
	}
}
