/*
 * ITimeFormatter that truncates values to whole milliseconds through DateTimeTrimmer. Its MaxValue
 * and MinValue are the trimmer's truncated extremes, recomputed on every read.
 */
namespace jalneLio.Common.Time
{
    using System;

    public class PostgreSpecificTimeFormatter : ITimeFormatter
    {
        public DateTimeOffset Format(DateTimeOffset dateTime)
        {
            return DateTimeTrimmer.TrimDateTimeMs(dateTime);
        }

        public DateTime Format(DateTime dateTime)
        {
            return DateTimeTrimmer.TrimDateTimeMs(dateTime);
        }

        public DateTimeOffset MaxValue => DateTimeTrimmer.GetMaxDateTimeOffset();

        public DateTimeOffset MinValue => DateTimeTrimmer.GetMinDateTimeOffset();
    }
}
