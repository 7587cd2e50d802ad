/*
 * Quartz job group names that keep cron jobs apart from interval jobs.
 */
namespace jalneLio.Common
{
    public static class QuartzJobHelper
    {
        public const string CronGroup = "CronGroup";
        public const string IntervalGroup = "IntervalGroup";
    }
}
