/*
 * Groups cron job and interval job settings as two separate sequences.
 */
using System.Collections.Generic;

namespace midaRex.Pos.Common.Config.Interfaces
{
    public interface IJobSettings
    {
        IEnumerable<ICronJobSettings> CronSettings { get; }
        IEnumerable<IIntervalJobSettings> IntervalSettings { get; }
    }
}
