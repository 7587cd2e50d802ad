/*
 * Local-clock time source that returns the current UTC ticks from SystemTime and never returns
 * null.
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
