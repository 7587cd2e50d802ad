/*
 * Holds a per-company guest-count threshold. IsValid requires CompanyId above zero and a threshold
 * from 1 to 1000, so DefaultThreshold 32 passes and 1001 fails.
 */
namespace jalneLio.Service.Contracts.Data.BizSettings
{
	public sealed class GuestCounterPosFirstThresholdSetting
	{
		public const int DefaultThreshold = 32;
		public const int MaximumThreshold = 1000;

		public short CompanyId { get; set; }
		public int GuestCountThreshold { get; set; }

		public bool IsValid()
		{
			return CompanyId > 0 && GuestCountThreshold >= 1 && GuestCountThreshold <= MaximumThreshold;
		}
	}

}
