/*
 * Finds system time zones by base UTC offset, maps a few culture names to time zone ids, and
 * builds or shifts whole-hour UTC offsets using SystemTime.NowOffset. Only the Hours part of an
 * offset is used, so minutes in the server offset are lost. The offset strings have the form
 * "UTC+03:00" or "UTC-05:00".
 */
using System;
using System.Linq;

namespace jalneLio.Common
{
    public static class TimeZoneHelper
    {
        #region Public methods

        public static TimeZoneInfo GetTimeZoneInfoByUtcOffset(TimeSpan offset)
        {
            // BaseUtcOffset ignores daylight saving. If no zone matches, First throws
            // InvalidOperationException. With several matches, the first in GetSystemTimeZones
            // order wins.
            return TimeZoneInfo.GetSystemTimeZones().First(x => x.BaseUtcOffset == offset);
        }

        public static TimeZoneInfo GetTimeZoneInfoByUtcOffsetWithoutDaylightSaving(TimeSpan offset)
        {
            // Prefers a zone with no daylight saving for the offset and falls back to any zone
            // with that base offset, so it also throws when none match.
            return 
                ((from timeZone in TimeZoneInfo.GetSystemTimeZones()
                  where (timeZone.BaseUtcOffset == offset && !timeZone.SupportsDaylightSavingTime)
                  select timeZone).FirstOrDefault())
                   ?? GetTimeZoneInfoByUtcOffset(offset);
        }

        public static string GetTimeZoneIdByCulture(string cultureIsoName)
        {
            // The match is exact and case-sensitive. Any name not listed, as well as "en-US",
            // gives "UTC".
            switch (cultureIsoName)
            {
                case "ru-RU":
                    return "Russian Standard Time";
                case "en-GB":
                    return "GMT Standard Time";
                case "en-US":
                    return "UTC";
                case "uk-UA":
                    return "FLE Standard Time";
                case "it-IT":
                    return "W. Europe Standard Time";
                case "cs-CZ":
                    return "Central Europe Standard Time";
                case "pl-PL":
                    return "Central European Standard Time";
                case "az-Latn-AZ":
                    return "Azerbaijan Standard Time";
                case "tr-TR":
                    return "Turkey Standard Time";
                case "ro-RO":
                    return "GTB Standard Time";
                default:
                    return "UTC";
            }
        }

        /// <summary>
        /// Returns current UTC offset in format "UTC+0х:00" (useful for Quartz triggers and their `TimeZone` param)
        /// </summary>
        public static string GetCurrentUtcOffsetString()
        {
            return GetUtcOffsetString(SystemTime.NowOffset.Offset.Hours);
        }

        /// <summary>
        /// Returns UTC offset in format "UTC+0х:00" (useful for Quartz triggers and their `TimeZone` param)
        /// </summary>
        public static string GetUtcOffsetString(int? offsetHours)
        {
            offsetHours = offsetHours ?? SystemTime.NowOffset.Offset.Hours;
            // D2 keeps the minus sign, so 3 gives "UTC+03:00" and -5 gives "UTC-05:00".
            return $"UTC{(offsetHours < 0 ? "" : "+")}{offsetHours:D2}:00";
        }

        /// <summary>
        /// Returns hour t in UTC+t(requiredOffset)
        /// </summary>
        /// <param name="hourOnServer">current hour (field "Now" in Hangfire dashboard)</param>
        /// <param name="targetOffsetInHours">utc-hours format ("+3" will be accepted "3", "-5" is minus-five)</param>
        public static int HourToRequiredOffset(int hourOnServer, int? targetOffsetInHours)
        {
            // A null target means no shift, so the server hour comes back unchanged.
            if (targetOffsetInHours == null)
            {
                return hourOnServer;
            }

            var currentOffset = SystemTime.NowOffset.Offset.Hours;

            var diff = targetOffsetInHours.Value - currentOffset;

            // With the server at +3 and a target of -5, the difference is -8, so hour 10 becomes
            // 2. Hour 1 becomes -7, and the loop lifts it to 17.
            var result = hourOnServer + diff;

            for (; result < 0; result += 24)
            {
            }

            // The loop only fixes negative values; the modulo wraps overflow, so 22 plus 5 becomes
            // 3.
            result %= 24;

            return result;
        }

        #endregion
    }
}
