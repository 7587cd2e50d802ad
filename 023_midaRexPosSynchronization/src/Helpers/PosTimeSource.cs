/*
 * Time source that always returns the local clock's current UTC ticks.
 */
using jalneLio.Common;
using jalneLio.Common.TimeSyncer;

namespace midaRex.Pos.Synchronization.Helpers
{
	public class PosTimeSource : ITimeSource
	{
		public long? TryGetUtcNowTicks()
		{
			return SystemTime.UtcNow.Ticks;
		}
	}
}
