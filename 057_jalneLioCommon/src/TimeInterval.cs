/*
 * A closed range of times of day, and parsing of comma-separated "from-to" lists into such ranges.
 */
using System;
using System.Collections.Generic;

namespace jalneLio.Common
{
    public struct TimeInterval
    {
        public TimeSpan From;
        public TimeSpan To;

        /// <summary>
        /// Equal bounds are allowed. Because the fields are public and writable, and
        /// default(TimeInterval) skips this check, From &lt;= To holds only for values built
        /// through this constructor.
        /// </summary>
        public TimeInterval(TimeSpan @from, TimeSpan to)
            : this()
        {
            if (@from > to)
            {
                throw new ArgumentException(string.Format("From ({0}) must be less then To ({1}).", from, to));
            }

            From = @from;
            To = to;
        }

        /// <summary>
        /// "09:00-12:00,14:00-18:00" gives two intervals. A null or empty string gives an empty
        /// list. A piece without '-' throws IndexOutOfRangeException, and a reversed pair throws
        /// ArgumentException.
        /// </summary>
        public static List<TimeInterval> FromString(string intervalsString)
        {
            if (string.IsNullOrEmpty(intervalsString))
            {
                return new List<TimeInterval>(0);
            }

            var list = new List<TimeInterval>();
            foreach (string interval in intervalsString.Split(','))
            {
                var parts = interval.Split('-');
                list.Add(new TimeInterval(TimeSpan.Parse(parts[0]), TimeSpan.Parse(parts[1])));
            }

            return list;
        }
    }
}
