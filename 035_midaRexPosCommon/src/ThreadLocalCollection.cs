/*
 * Per-thread string dictionary for the three named properties below; each thread reads only values
 * it set itself.
 */
using System.Collections.Generic;
using System.Threading;

using jalneLio.Common;

namespace midaRex.Pos.Common
{
    public class ThreadLocalCollection
    {
        public const string TerminalIdPropertyName = "terminalId";
        public const string ClientAddressPropertyName = "clientAddress";
        public const string ClientUserAgentPropertyName = "clientUserAgent";

        /// <summary>
        /// The factory runs on a thread's first access to Value, so every thread starts with an
        /// empty dictionary.
        /// </summary>
        private static readonly ThreadLocal<Dictionary<string, string>> Items =
            new ThreadLocal<Dictionary<string, string>>(() => new Dictionary<string, string>());

        public static string GetValue(string key)
        {
            // The dictionary indexer throws KeyNotFoundException for an absent key.
            return Items.Value[key];
        }

        public static string GetValueOrDefault(string key, string defaultValue = null)
        {
            return Items.Value.GetValueOrDefault(key, defaultValue);
        }

        public static string SetValue(string key, string value)
        {
            Items.Value[key] = value;

            return value;
        }

        public static string SetIfHasValue(string key, string value)
        {
            // Null or "" leaves any earlier value in place and returns null, e.g. after "7" is
            // stored, SetIfHasValue("terminalId", "") keeps "7".
            if (!string.IsNullOrEmpty(value))
            {
                return SetValue(key, value);
            }

            return null;
        }
    }
}
