/*
 * Converts a DaysOfWeek flag set to and from single days, maps System.DayOfWeek onto it, and turns
 * None into null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace jalneLio.Common.Enums
{
    public static class DaysOfWeekExtensions
    {
        /// <summary>
        /// Includes None, sorted by value.
        /// </summary>
        private static readonly DaysOfWeek[] Values = Enum.GetValues(typeof(DaysOfWeek))
            .Cast<DaysOfWeek>()
            .ToArray();

        /// <summary>
        /// Keeps each member whose bits are all set in value; None always passes, so Monday|Friday
        /// yields None, Monday, Friday.
        /// </summary>
        public static IEnumerable<DaysOfWeek> ToEnumerable(this DaysOfWeek value) =>
            Values.Where(item => item == (value & item));

        /// <summary>
        /// Empty input gives None; duplicates change nothing.
        /// </summary>
        public static DaysOfWeek ToEnum(this IEnumerable<DaysOfWeek> flags) =>
            flags.Aggregate(DaysOfWeek.None, (current, f) => current | f);

        /// <summary>
        /// The default arm catches integers outside 0–6 cast to DayOfWeek.
        /// </summary>
        public static DaysOfWeek ToDaysOfWeek(this DayOfWeek dayOfWeek) =>
            dayOfWeek switch
            {
                DayOfWeek.Monday => DaysOfWeek.Monday,
                DayOfWeek.Tuesday => DaysOfWeek.Tuesday,
                DayOfWeek.Wednesday => DaysOfWeek.Wednesday,
                DayOfWeek.Thursday => DaysOfWeek.Thursday,
                DayOfWeek.Friday => DaysOfWeek.Friday,
                DayOfWeek.Saturday => DaysOfWeek.Saturday,
                DayOfWeek.Sunday => DaysOfWeek.Sunday,
                _ => throw new ArgumentOutOfRangeException(nameof(dayOfWeek), dayOfWeek, "Unexpected day of week.")
            };

        /// <summary>
        /// Only None becomes null; null and other values are returned unchanged.
        /// </summary>
        public static DaysOfWeek? ToNullable(this DaysOfWeek? days) =>
            days == DaysOfWeek.None
                ? null
                : days;

        private static DaysOfWeek SingleToEnum(this DaysOfWeek day)
        {
            if (day == DaysOfWeek.None)
            {
                throw new InvalidOperationException($"Unexpected daysOfWeek {day}");
            }

            // Clearing the lowest bit leaves zero only for one day: Monday 2&1=0, Monday|Tuesday
            // 6&5=4.
            if ((day & (day - 1)) != 0)
            {
                throw new ArgumentException($"Parameter contains more than one value: {day}.", nameof(day));
            }

            return day;
        }
    }
}
