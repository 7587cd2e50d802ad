/*
 * Takes a new resync interval in seconds and returns whether it was applied.
 */
namespace Quarimex.Pos.Domain
{
    public interface ITimeResynchronizer
    {
        bool TryApplyIntervalChange(int resyncIntervalInSeconds);
    }
}
