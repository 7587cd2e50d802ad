using System;

namespace jalneLio.Common
{
    /// <summary> Расширения для Json, строк и epoc (unix timestamp) </summary>
    public static class RestHelper
    {
        private static readonly DateTime UnixTimeStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary> DateTime в unix timestamp вида 1465964506301 (13 цифр) - мс </summary>
        public static long ToJsonDate(this DateTime dt)
        {
            // Converts to UTC first so local times give the same epoch milliseconds.
            return (long) (dt.ToUniversalTime() - UnixTimeStart).TotalMilliseconds;
        }

        /// <summary> long (разряд миллисекунд) в локальный DateTime </summary>
        public static DateTime FromJsonDate(this long dt)
        {
            // The result is local time; use it only with values made by ToJsonDate.
            return UnixTimeStart.AddMilliseconds(dt).ToLocalTime();
        }
        
        /// <summary> Строка в енум, вернет null для пустой строки </summary>
        public static T? ToEnumOrNull<T> (this string str) where T : struct, Enum
        {
            if (string.IsNullOrWhiteSpace(str))
            {
                return null;
            }

            // Names are case-sensitive and unknown names throw; only empty or blank text gives
            // null.
            return (T) Enum.Parse (typeof (T), str);
        }

        /// <summary> Строка в енум </summary>
        public static T ToEnum<T>(this string str) where T : struct, Enum => (T) Enum.Parse(typeof(T), str);
    }
}
