/*
 * Keeps string key/value pairs for the current asynchronous flow in an AsyncLocal, so values set
 * in one request or task flow into the tasks it starts. Reads fall back to a shared empty
 * dictionary when nothing has been set. Writes replace the whole dictionary with a modified copy,
 * so a flow that captured the earlier dictionary keeps seeing it unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace midaRex.Pos.Common
{
    /// <summary> Данные, полезные для логирования и аудита и автоматически привязывающиеся к логам. </summary>
    public class PosAmbientContext
    {
        public const string TerminalIdPropertyName = "terminalId";
        public const string TerminalGroupIdPropertyName = "terminalGroupId";
        public const string ClientAddressPropertyName = "clientAddress";
        public const string ClientUserAgentPropertyName = "clientUserAgent";

        private static readonly Dictionary<string, string> Empty =
            new Dictionary<string, string>(StringComparer.Ordinal);

        private static readonly AsyncLocal<Dictionary<string, string>> Items = new AsyncLocal<Dictionary<string, string>>();

        private static Dictionary<string, string> Current => Items.Value ?? Empty;

        /// <summary>
        /// Uses the dictionary indexer, so a missing key throws KeyNotFoundException instead of
        /// returning null.
        /// </summary>
        public static string GetValue(string key) => Current[key];

        public static string GetValueOrDefault(string key, string defaultValue = null)
        {
            return !Current.TryGetValue(key, out var value) ? defaultValue : value;
        }

        public static string SetValue(string key, string value)
        {
            // Copy-on-write: mutating the existing dictionary would also change it for every flow
            // that shares it.
            var newValue = Items.Value == null
                ? new Dictionary<string, string>(StringComparer.Ordinal)
                : new Dictionary<string, string>(Items.Value, StringComparer.Ordinal);

            newValue[key] = value;
            Items.Value = newValue;
            return value;
        }

        public static string SetIfHasValue(string key, string value)
        {
            // Null or empty values are not stored and null is returned, so an existing value under
            // the key stays.
            return string.IsNullOrEmpty(value) ? null : SetValue(key, value);
        }

        public static void Clear()
        {
            // Afterwards Current returns the shared empty dictionary until the next SetValue.
            Items.Value = null;
        }

        public static string TerminalId => GetValueOrDefault(TerminalIdPropertyName);
    }
}
