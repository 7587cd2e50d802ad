/*
 * Newtonsoft.Json-bound classes for job settings. An abstract base holds the fields every job
 * shares, and two subclasses add interval or cron scheduling. JobSettings holds arrays of both
 * kinds.
 */
using System;
using System.Collections.Generic;
using midaRex.Pos.Common.Config.Interfaces;
using Newtonsoft.Json;

namespace midaRex.Pos.Common.Config.Jobs
{
    public abstract class AbstractJobSettings : IAbstractJobSettings
    {
        [JsonProperty("jobType")]
        public Type JobType { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Starts as an empty dictionary, so it is non-null when the JSON has no data key. Ignore
        /// only affects writing, where it skips a null value.
        /// </summary>
        [JsonProperty("data", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public IDictionary<string, string> DataItems { get; set; } = new Dictionary<string, string>();

        [JsonProperty("refireCount")]
        public int RefireCount { get; set; }
    }

    public class IntervalJobSettings : AbstractJobSettings, IIntervalJobSettings
    {
        [JsonProperty("interval")]
        public int Interval { get; set; }

        [JsonProperty("repeatCount")]
        public int? RepeatCount { get; set; }
    }

    public class CronJobSettings : AbstractJobSettings, ICronJobSettings
    {
        [JsonProperty("cron")]
        public string Cron { get; set; }

        [JsonProperty("hangfireCron")]
        public string HangfireCron { get; set; }
    }

    public class JobSettings
    {
        /// <summary>
        /// Both arrays default to empty, so a document missing either key still yields a non-null,
        /// iterable array.
        /// </summary>
        [JsonProperty("cronJobs", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public CronJobSettings[] CronJobs { get; set; } = Array.Empty<CronJobSettings>();

        [JsonProperty("intervalJobs", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public IntervalJobSettings[] IntervalSettings { get; set; } = Array.Empty<IntervalJobSettings>();
    }
}
