/*
 * Pairs a scheduled interval with the actual attendance interval and three minute counts held as
 * longs. No member sets IsRequired, so any missing member is left at null or zero.
 */
using System.Runtime.Serialization;

namespace RmsApi.Contracts.Employees.Dto
{
    [DataContract]
    public sealed class AttendanceInfoForPeriodDto
    {
        [DataMember(Name = "scheduleItemInterval")]
        public DateIntervalDto ScheduleItemInterval { get; set; }

        [DataMember(Name = "attendanceInterval")]
        public DateIntervalDto AttendanceInterval { get; set; }

        [DataMember(Name = "workoffInMinutes")]
        public long WorkoffInMinutes { get; set; }

        [DataMember(Name = "workLateInMinutes")]
        public long WorkLateInMinutes { get; set; }

        [DataMember(Name = "earlyDepartureInMinutes")]
        public long EarlyDepartureInMinutes { get; set; }
    }
}
