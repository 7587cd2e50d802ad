/*
 * Truncates date-time values to whole milliseconds by subtracting the ticks below one millisecond.
 * It also builds millisecond-truncated extreme DateTimeOffset values from the local-time form of
 * the type's maximum and minimum.
 */
namespace jalneLio.Common.Time
{
    using System;

    public class DateTimeTrimmer
    {
        /// <summary>
        /// With 10,000 ticks per millisecond, a value whose ticks end in 6789 loses those 6789
        /// ticks; a value already on a millisecond boundary is unchanged.
        /// </summary>
        public static DateTime TrimDateTimeMs(DateTime dateTime) =>
            dateTime.AddTicks(-(dateTime.Ticks % TimeSpan.TicksPerMillisecond));

        public static DateTimeOffset TrimDateTimeMs(DateTimeOffset dateTimeOffset) =>
            dateTimeOffset.AddTicks(-(dateTimeOffset.Ticks % TimeSpan.TicksPerMillisecond));

        public static DateTimeOffset GetMaxDateTimeOffset()
        {
            var date = DateTimeOffset.MaxValue;
            return new DateTimeOffset(TrimDateTimeMs(date.LocalDateTime));
        }

        public static DateTimeOffset GetMinDateTimeOffset()
        {
            var date = DateTimeOffset.MinValue;
            return new DateTimeOffset(TrimDateTimeMs(date.LocalDateTime));
        }
    }
}
