/*
 * Converts between a DaysOfWeek flags value, the members it combines, and the framework's
 * DayOfWeek, which is matched by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Enums;

namespace jalneLio.Common
{
    public static class DaysOfWeekExtensions
    {
        public static IEnumerable<DaysOfWeek> ToEnumerable(this DaysOfWeek value)
        {
            // Yields each member whose bits all lie within value, so a zero-valued member always
            // passes.
            return ((DaysOfWeek[]) Enum.GetValues(typeof(DaysOfWeek))).Where(item => item == (value & item));
        }

        public static DaysOfWeek ToEnum(this IEnumerable<DaysOfWeek> flags)
        {
            return flags.Aggregate(DaysOfWeek.None, (current, f) => current | f);
        }

        private static readonly Type Type = typeof(DaysOfWeek);

        public static DaysOfWeek ToDaysOfWeek(this DayOfWeek dayOfWeek)
        {
            // Enum.Parse throws if DaysOfWeek has no member whose name matches the weekday's name.
            return (DaysOfWeek) Enum.Parse(Type, dayOfWeek.ToString());
        }
    }
}
