/*
 * Describes a job fired on a cron schedule. It carries a Quartz expression and a separate Hangfire
 * expression on top of the shared job settings. Construction fails unless at least one of the two
 * expressions has non-whitespace text.
 */
using System;
using System.Collections.Generic;

using jalneLio.Common;

namespace jalneLio.Base.Configuration.Quartz
{
    public class CronJobTemplate : JobTemplate
    {
        public CronJobTemplate(
            Type jobType,
            string name,
            string cronExpression,
            IDictionary<string, string> data,
            string hangfireCronExpression,
            TimeSpan timeout,
            int refireCount = 0)
            : base(jobType, name, refireCount, timeout, data)
        {
            QuartzCronExpression = cronExpression;
            HangfireCronExpression = hangfireCronExpression;
            if (QuartzCronExpression.IsNullOrWhiteSpace() && HangfireCronExpression.IsNullOrWhiteSpace())
            {
                throw new ArgumentNullException($"No expression set for {name}");
            }
        }

        public string QuartzCronExpression { get; }
        public string HangfireCronExpression { get; }

        /// <summary>
        /// ClearOldJobAndTriggers scans only the groups listed in SchedulerHelper.ConfigGroups, so
        /// this value must stay in that set for cron jobs that no template names any more to be
        /// removed.
        /// </summary>
        public override string GroupName => "CronGroup";
    }
}
