/*
 * Represents a set of weekdays as bit flags and converts between that set, single flags, sequences
 * of flags and System.DayOfWeek. The defined values are read once into a static array; a set is
 * split into single days by keeping those values whose bits are all inside it, and each single day
 * then maps to DayOfWeek. A sequence of flags folds back into a set with bitwise OR.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace jalneLio.Common.Enums
{
    [Flags]
    public enum DaysOfWeek
    {
        None = 0,
        /// <summary>
        /// The bit position equals the DayOfWeek number, from Sunday (0) to Saturday (6); for
        /// example, Wednesday is 1 &lt;&lt; 3 = 8.
        /// </summary>
        Sunday = 1 << 0,
        Monday = 1 << 1,
        Tuesday = 1 << 2,
        Wednesday = 1 << 3,
        Thursday = 1 << 4,
        Friday = 1 << 5,
        Saturday = 1 << 6
    }

    public static class DaysOfWeekExtensions
    {
        /// <summary>
        /// Enum.GetValues orders the values by number, so the array runs None, Sunday, Monday
        /// through Saturday; the methods below filter out None.
        /// </summary>
        private static readonly DaysOfWeek[] Values = Enum.GetValues(typeof(DaysOfWeek)).Cast<DaysOfWeek>().ToArray();

        /// <returns>Не содержит DaysOfWeek.None</returns>
        public static IEnumerable<DaysOfWeek> ToEnumerable(this DaysOfWeek value)
        {
            // A day is kept when all its bits are in value. For Monday | Friday (2 | 32 = 34),
            // Monday and Friday pass, in Sunday-first order; None gives an empty sequence.
            return Values.Where(item => item != DaysOfWeek.None && item == (value & item));
        }

        /// <returns>Не содержит DayOfWeek.None, если есть такой день недели</returns>
        public static IEnumerable<DayOfWeek> ToDayOfWeekEnumerable(this DaysOfWeek value)
        {
            // Same filter as ToEnumerable; only single-day flags reach ToDayOfWeek here, so that
            // call cannot hit its throwing branch.
            return Values.Where(item => item != (DaysOfWeek.None) && item == (value & item)).Select(item => item.ToDayOfWeek());
        }

        public static DaysOfWeek ToEnum(this IEnumerable<DaysOfWeek> flags)
        {
            // Starts from None, so an empty sequence gives None; a repeated day changes nothing
            // because OR is idempotent.
            return flags.Aggregate(DaysOfWeek.None, (current, f) => current | f);
        }

        /// <summary>
        /// Only the seven named days map; a number cast to DayOfWeek outside 0 to 6 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static DaysOfWeek ToDaysOfWeek(this DayOfWeek dayOfWeek)
        {
            switch (dayOfWeek)
            {
                case DayOfWeek.Monday: return DaysOfWeek.Monday;
                case DayOfWeek.Tuesday: return DaysOfWeek.Tuesday;
                case DayOfWeek.Wednesday: return DaysOfWeek.Wednesday;
                case DayOfWeek.Thursday: return DaysOfWeek.Thursday;
                case DayOfWeek.Friday: return DaysOfWeek.Friday;
                case DayOfWeek.Saturday: return DaysOfWeek.Saturday;
                case DayOfWeek.Sunday: return DaysOfWeek.Sunday;
                default: throw new ArgumentOutOfRangeException(nameof(dayOfWeek), dayOfWeek, "Unexpected day of week.");
            }
        }

        /// <summary>
        /// Accepts only a single day; None or a set such as Monday | Tuesday throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static DayOfWeek ToDayOfWeek(this DaysOfWeek dayOfWeek)
        {
            switch (dayOfWeek)
            {
                case DaysOfWeek.Monday: return DayOfWeek.Monday;
                case DaysOfWeek.Tuesday: return DayOfWeek.Tuesday;
                case DaysOfWeek.Wednesday: return DayOfWeek.Wednesday;
                case DaysOfWeek.Thursday: return DayOfWeek.Thursday;
                case DaysOfWeek.Friday: return DayOfWeek.Friday;
                case DaysOfWeek.Saturday: return DayOfWeek.Saturday;
                case DaysOfWeek.Sunday: return DayOfWeek.Sunday;
                default: throw new ArgumentOutOfRangeException(nameof(dayOfWeek), dayOfWeek, "Unexpected day of week.");
            }
        }

        public static DaysOfWeek? ToNullable(this DaysOfWeek? days)
        {
            // None becomes null, null stays null, and any other set is returned unchanged.
            return days == DaysOfWeek.None ? null : days;
        }

        private static DaysOfWeek SingleToEnum(this DaysOfWeek day)
        {
            if (day == DaysOfWeek.None)
            {
                throw new InvalidOperationException("Unexpected daysOfWeek " + day);
            }
            // day & (day - 1) clears the lowest set bit, so it is zero only for a single flag:
            // Wednesday gives 8 & 7 = 0, but Monday | Tuesday gives 6 & 5 = 4.
            if ((day & (day - 1)) != 0)
            {
                throw new ArgumentException($"Parameter contains more than one value: {day}.", nameof(day));
            }
            return day;
        }
    }
}
