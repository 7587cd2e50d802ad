/*
 * Small TimeSpan helpers: an inclusive range check, a signed "+hh:mm" offset string, and clamping
 * to a minimum or a maximum.
 */
using System;

namespace jalneLio.Common
{
    public static class TimeSpanExtensions
    {
        #region Public methods

        public static bool IsTimeOk(this TimeSpan timeCheck, TimeSpan timeFrom, TimeSpan timeTo)
        {
            // The range does not wrap past midnight, so 23:00 with bounds 22:00 and 02:00 is
            // false. Two zero bounds accept any value.
            return (timeCheck >= timeFrom && timeCheck <= timeTo) || (timeFrom == timeTo && timeTo == TimeSpan.Zero);
        }

        public static string ToUtcOffsetString(this TimeSpan timeSpan)
        {
            var sign = timeSpan < TimeSpan.Zero ? "-" : "+";
            // The hh\:mm format writes no sign, so it is added in front: -05:30 gives "-05:30".
            // Days are dropped.
            return $"{sign}{timeSpan:hh\\:mm}";
        }

        public static TimeSpan GetNotLessThen(this TimeSpan timeSpan, TimeSpan minTimeSpan) => timeSpan < minTimeSpan ? minTimeSpan : timeSpan;
        public static TimeSpan GetNotMoreThen(this TimeSpan timeSpan, TimeSpan maxTimeSpan) => timeSpan > maxTimeSpan ? maxTimeSpan : timeSpan;

        #endregion
    }
}
