/*
 * Supplies interval and cron job settings as read-only collections, not lazy sequences.
 */
using System.Collections.Generic;

namespace midaRex.Pos.Common.Config.Interfaces
{
    public interface IJobSettingsProvider
    {
        IReadOnlyCollection<IIntervalJobSettings> IntervalJobs { get; }

        IReadOnlyCollection<ICronJobSettings> CronJobs { get; }
    }
}
