using System;
using System.Globalization;

namespace Brarovo.Framework.Common
{
    /// <summary>
    /// Dates written as text in data contracts ("dd.MM.yyyy HH:mm:ss", or a bare "dd.MM.yyyy"
    /// date), and small date helpers.
    /// </summary>
    public static class DateTimeUtils
    {
        private const string DateTimeFormat = "dd.MM.yyyy HH:mm:ss";

        private static readonly string[] ParseFormats = { DateTimeFormat, "dd.MM.yyyy" };

        /// <summary>
        /// The text form of a date; null gives null.
        /// </summary>
        public static string Parse(DateTime? value)
        {
            return value?.ToString(DateTimeFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a date written by Parse, or a bare date; empty or unreadable text gives null.
        /// </summary>
        public static DateTime? ParseNullableDateTime(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            return DateTime.TryParseExact(value.Trim(), ParseFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var result)
                ? result
                : (DateTime?)null;
        }

        public static DateTime Max(DateTime first, DateTime second)
        {
            return first >= second ? first : second;
        }

        public static DateTime Min(DateTime first, DateTime second)
        {
            return first <= second ? first : second;
        }

        /// <summary>
        /// The last day of the month of the given date, at the same time of day.
        /// </summary>
        public static DateTime LastDayOfMonth(DateTime value)
        {
            return value.AddDays(DateTime.DaysInMonth(value.Year, value.Month) - value.Day);
        }
    }
}
