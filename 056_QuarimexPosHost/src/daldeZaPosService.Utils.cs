/*
 * Keeps a separate string dictionary per thread, created on first access, for values such as
 * terminal id, client address and user agent. A value set on one thread is never visible from
 * another.
 */
using System.Collections.Generic;
using System.Threading;
using jalneLio.Common;

namespace Quarimex.Pos.Host
{
    public class ThreadLocalCollection
    {
        public const string TerminalIdPropertyName = "terminalId";
        public const string ClientAddressPropertyName = "clientAddress";
        public const string ClientUserAgentPropertyName = "clientUserAgent";

        private static readonly ThreadLocal<Dictionary<string, string>> Items = new ThreadLocal<Dictionary<string, string>>(() => new Dictionary<string, string>());

        /// <summary>
        /// Uses the dictionary indexer, so a key never set on this thread throws
        /// KeyNotFoundException; GetValueOrDefault returns the default instead.
        /// </summary>
        public static string GetValue(string key)
        {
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

        /// <summary>
        /// A null or empty value is not stored and null is returned, leaving any earlier value for
        /// the key in place.
        /// </summary>
        public static string SetIfHasValue(string key, string value)
        {
            return string.IsNullOrEmpty(value) ? null : SetValue(key, value);
        }
    }
}
