/*
 * Stores the persisted configuration of a scheduled job: name, type, enablement, refire count,
 * timeout and optional key/value data. Each constructor fixes the schedule kind: one builds a
 * Simple schedule from an interval and optional repeat count, the other a Hangfire schedule from a
 * cron string. Timeout and data are kept as strings, and UpdateFrom copies every setting from
 * another instance.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Jobs
{
    public class JobSettings : BaseEntity
    {
        protected JobSettings() { }

        public JobSettings(string name, string type, int refireCount, int interval, int? repeatCount, bool isEnabled,
            TimeSpan timeout, IDictionary<string, string> data)
        {
            Name = name;
            Type = type;
            RefireCount = refireCount;
            ScheduleType = JobScheduleType.Simple;
            Interval = interval;
            RepeatCount = repeatCount;
            // A zero TimeSpan stores null and a negative one throws ArgumentOutOfRangeException;
            // otherwise its default string form is kept, e.g. 90 seconds becomes "00:01:30".
            Timeout = timeout == default ? null : timeout < TimeSpan.Zero ? throw new ArgumentOutOfRangeException(nameof(timeout)) : timeout.ToString();
            // A null or empty dictionary both store null, so an empty map is not serialized.
            DataJson = data != null && data.Count != 0 ? data.ToJson() : null;
            IsEnabled = isEnabled;
        }

        public JobSettings(string name, string type, int refireCount, string hangfireCron, bool isEnabled, TimeSpan timeout,
            IDictionary<string, string> data)
        {
            Name = name;
            Type = type;
            RefireCount = refireCount;
            ScheduleType = JobScheduleType.Hangfire;
            HangfireCron = hangfireCron;
            // A zero TimeSpan stores null; any other value, negative included, is kept as its
            // string form.
            Timeout = timeout == default ? null : timeout.ToString();
            DataJson = data != null && data.Count != 0 ? data.ToJson() : null;
            IsEnabled = isEnabled;
        }

        public virtual string Name { get; set; }

        public virtual string Type { get; set; }

        public virtual bool IsEnabled { get; set; }

        public virtual int Interval { get; set; }

        public virtual string HangfireCron { get; set; }

        public virtual int? RepeatCount { get; set; }

        public virtual int RefireCount { get; set; }

        public virtual string Timeout { get; set; }

        public virtual string DataJson { get; set; }

        public virtual JobScheduleType ScheduleType { get; set; }

        /// <summary>
        /// Copies only the properties declared in this class, ScheduleType included.
        /// </summary>
        public virtual void UpdateFrom(JobSettings jobSettings)
        {
            Name = jobSettings.Name;
            Type = jobSettings.Type;
            IsEnabled = jobSettings.IsEnabled;
            Interval = jobSettings.Interval;
            HangfireCron = jobSettings.HangfireCron;
            RepeatCount = jobSettings.RepeatCount;
            RefireCount = jobSettings.RefireCount;
            Timeout = jobSettings.Timeout;
            DataJson = jobSettings.DataJson;
            ScheduleType = jobSettings.ScheduleType;
        }
    }
}
