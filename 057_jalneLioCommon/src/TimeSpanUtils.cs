using System;

namespace jalneLio.Common
{
    /// <summary>
    /// Time spans between tick readings (DateTime.Ticks).
    /// </summary>
    public static class TimeSpanUtils
    {
        public static long GetTimePassedInMilliseconds(long startTicks, long endTicks)
        {
            return (endTicks - startTicks) / TimeSpan.TicksPerMillisecond;
        }
    }
}
