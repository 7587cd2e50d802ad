/*
 * Guest import modes: scheduled batches, or real-time import either batched or one at a time.
 */
namespace jalneLio.Common.Enums
{
    public enum GuestImportMode
    {
        ScheduledBatched = 0,
        RealTimeBatched = 1,
        RealTimeSingle = 2
    }
}
