/*
 * Describes a job that fires every fixed number of seconds, either a limited number of times or
 * forever. It adds only those two settings to the shared job settings.
 */
using System;
using System.Collections.Generic;

namespace jalneLio.Base.Configuration.Quartz
{
    public class IntervalJobTemplate : JobTemplate
    {
        /// <summary>
        /// Shorter overload for jobs that need no timeout or data: it passes TimeSpan.Zero and an
        /// empty dictionary to the base.
        /// </summary>
        public IntervalJobTemplate(
            Type jobType,
            string name,
            int interval,
            int refireCount,
            int? repeatCount)
            : base(jobType, name, refireCount, TimeSpan.Zero, new Dictionary<string, string>())
        {
            Interval = interval;
            RepeatCount = repeatCount;
        }

        public IntervalJobTemplate(
            Type jobType,
            string name,
            int interval,
            int refireCount,
            int? repeatCount,
            TimeSpan timeout,
            IDictionary<string, string> data)
            : base(jobType, name, refireCount, timeout, data)
        {
            Interval = interval;
            RepeatCount = repeatCount;
        }

        /// <summary>
        /// Seconds between fires, because FillDefaultSimpleScheduleBuilder passes it to
        /// WithIntervalInSeconds.
        /// </summary>
        public int Interval { get; }
        /// <summary>
        /// Null schedules the job to repeat forever, and JobSettingsMatch compares null as -1.
        /// </summary>
        public int? RepeatCount { get; }

        public override string GroupName => "IntervalGroup";
    }
}
