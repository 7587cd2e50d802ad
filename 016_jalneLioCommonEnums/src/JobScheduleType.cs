using System.Runtime.Serialization;

namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Members are implicit, so CronJobType is 0 and IntervalJobType is 1.
    /// </summary>
    [DataContract]
    public enum JobScheduleType
    {
        [EnumMember]
        CronJobType, //jobSchedule declared using cron expression

        [EnumMember]
        IntervalJobType, //Calendar Interval Scheduler

        // Simple: a plain repeating job; Hangfire: scheduled by Hangfire.
        Simple = 2,
        Hangfire = 3
    }
}
