/*
 * Running count and total duration in milliseconds for one operation; averages are derived later
 * from the two.
 */
namespace midaRex.Pos.Synchronization.Metrics
{
    public class ExecTimeData
    {
        public int Count { get; protected set; }

        public long TotalTimeMs { get; protected set; }

        public void CountInc()
        {
            Count++;
        }

        public void TimeInc(long timeMs)
        {
            TotalTimeMs += timeMs;
        }
    }
}
