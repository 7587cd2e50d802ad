/*
 * Job settings scheduled by an interval, with an optional repeat count.
 */
namespace midaRex.Pos.Common.Config.Interfaces
{
    public interface IIntervalJobSettings : IAbstractJobSettings
    {
        int Interval { get; }

        int? RepeatCount { get; }
    }
}
