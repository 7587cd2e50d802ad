using System;

namespace Brarovo.Framework.Common.Helpers
{
    /// <summary>
    /// Calendar boundaries and period checks of dates.
    /// </summary>
    public static class DateTimeHelper
    {
        /// <summary>
        /// The start of the hour the time falls in (minutes, seconds and ticks cleared; Kind kept).
        /// </summary>
        public static DateTime HourBegin(DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 0, 0, dt.Kind);
        }

        /// <summary>
        /// Midnight of the same local day, offset kept.
        /// </summary>
        public static DateTimeOffset StartOfTheDay(DateTimeOffset dt)
        {
            return new DateTimeOffset(dt.Date, dt.Offset);
        }

        /// <summary>
        /// Midnight of the first day of the week that holds dt, weeks starting on firstDayOfWeek.
        /// </summary>
        public static DateTimeOffset WeekBegin(DateTimeOffset dt, DayOfWeek firstDayOfWeek)
        {
            var daysBack = ((int)dt.DayOfWeek - (int)firstDayOfWeek + 7) % 7;
            return StartOfTheDay(dt).AddDays(-daysBack);
        }

        /// <summary>
        /// Midnight of the first day of the month that holds dt.
        /// </summary>
        public static DateTimeOffset MonthBegin(DateTimeOffset dt)
        {
            return new DateTimeOffset(dt.Year, dt.Month, 1, 0, 0, 0, dt.Offset);
        }

        /// <summary>
        /// True when date lies between from and to, both included; a missing end is open.
        /// </summary>
        public static bool IsDateInPeriod(this DateTime date, DateTime? from, DateTime? to)
        {
            return (from == null || date >= from.Value) && (to == null || date <= to.Value);
        }
    }
}
