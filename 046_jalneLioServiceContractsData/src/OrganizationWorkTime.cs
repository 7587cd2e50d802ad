/*
 * Holds one day's opening hours and converts between it and text such as "09:00-18:00". A full
 * schedule is a semicolon-joined string of such parts. ConvertWorkTime splits it and parses each
 * part, and ToString writes one part back. The fixed day-off and all-day strings are matched
 * before any time parsing.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract]
    public class OrganizationWorkTime
    {
        #region Strings

        private const string AllDayStr = "00:00-24:00";
        private const string DayOffStr = "00:00-00:00";
        /// <summary>
        /// The colon is escaped and hh takes hours 0 to 23, so "24:00" fails here; the all-day form
        /// is recognized only as the literal string.
        /// </summary>
        private const string TimeFormat = "hh\\:mm";
        #endregion

        /// <summary>
        /// С
        /// </summary>
        [DataMember(IsRequired = true)]
        public TimeSpan? From { get; set; }

        /// <summary>
        /// До
        /// </summary>
        [DataMember(IsRequired = true)]
        public TimeSpan? To { get; set; }

        /// <summary>
        /// Целый день
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool AllDay { get; set; }

        /// <summary>
        /// Отдых
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool DayOff { get; set; }

        /// <summary>
        /// Строковое представление
        /// </summary>
        public override string ToString()
        {
            if (DayOff) return DayOffStr;
            if (AllDay) return AllDayStr;
            // A range with only one end set prints as an empty string, and Parse turns that back
            // into an empty instance.
            if (!From.HasValue || !To.HasValue) return string.Empty;
            return ConvertTimeSpan(From) + "-" + ConvertTimeSpan(To);
        }

        /// <summary>
        /// Конвертация строки в массив
        /// </summary>
        public static OrganizationWorkTime[] ConvertWorkTime(string workTime)
        {
            // Null or empty input gives an empty array. For example, "09:00-18:00;00:00-00:00"
            // gives two items, the second with DayOff set.
            return string.IsNullOrEmpty(workTime)
                ? new OrganizationWorkTime[] {}
                : workTime.Split(';').Select(Parse).ToArray();
        }

        public static OrganizationWorkTime Parse(string val)
        {
            var result = new OrganizationWorkTime();
            if (string.IsNullOrEmpty(val)) return result;
            
            if (val == DayOffStr)
            {
                result.DayOff = true;
                return result;
            }

            if (val == AllDayStr)
            {
                result.AllDay = true;
                return result;
            }

            var parts = val.Split('-');
            // Text that does not split into exactly two parts returns an instance with no flags
            // and no times.
            if (parts.Length != 2) return result;

            TimeSpan time;
            if (TimeSpan.TryParseExact(parts[0], TimeFormat, CultureInfo.InvariantCulture, out time))
                result.From = time;
            else return result;

            // If the end time fails to parse, From is cleared as well, so the result has both
            // times or neither.
            if (TimeSpan.TryParseExact(parts[1], TimeFormat, CultureInfo.InvariantCulture, out time))
                result.To = time;
            else result.From = null;
            return result;
        }

        public static string ConvertTimeSpan(TimeSpan? time)
        {
            return time.HasValue ? time.Value.ToString(TimeFormat) : string.Empty;
        }
    }
}
