using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;

namespace jalneLio.Common
{
    /// <summary>
    /// Cultures the product speaks (those TimeZoneHelper knows a time zone for); the first one,
    /// ru-RU, is the default.
    /// </summary>
    public static class CultureHelper
    {
        public static readonly IReadOnlyList<string> AvailableCultures = new[]
        {
            "ru-RU", "en-GB", "en-US", "uk-UA", "it-IT", "cs-CZ", "pl-PL", "az-Latn-AZ", "tr-TR", "ro-RO"
        };

        private static readonly ConcurrentDictionary<string, CultureInfo> Cultures = new ConcurrentDictionary<string, CultureInfo>();

        public static CultureInfo DefaultCulture => GetOrCreateCultureInfo(AvailableCultures[0]);

        /// <summary>
        /// The culture of that name, created once and cached; a null or empty name gives
        /// DefaultCulture, an unknown name throws CultureNotFoundException.
        /// </summary>
        public static CultureInfo GetOrCreateCultureInfo(string cultureName)
        {
            if (string.IsNullOrEmpty(cultureName))
                cultureName = AvailableCultures[0];

            return Cultures.GetOrAdd(cultureName, name => CultureInfo.ReadOnly(new CultureInfo(name)));
        }
    }
}
