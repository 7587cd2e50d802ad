/*
 * Job settings scheduled by cron strings, including a separate Hangfire cron.
 */
namespace midaRex.Pos.Common.Config.Interfaces
{
    public interface ICronJobSettings : IAbstractJobSettings
    {
        string Cron { get; }

        string HangfireCron { get; }
    }
}
