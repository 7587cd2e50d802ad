using System;
using jalneLio.Common;
using static jalneLio.Domain.DAL.DALs;
using System.Linq;
using JetBrains.Annotations;

namespace jalneLio.Domain.Helpers
{
    public static class VersionHelper
    {
        /// <summary>
        /// Возвращает true, если версия является исключенной из обновлений
        /// </summary>
        /// <param name="version">Версия</param>
        /// <returns>True, если версия является исключенной из обновлений, иначе - false</returns>
        public static bool IsExcludedFromUpdates([NotNull] string version)
        {
            // A version string that does not parse is never excluded.
            if (!System.Version.TryParse(version, out Version currentVersion))
            {
                return false;
            }

            // The setting holds semicolon-separated entries, each an exact version or a "min-max"
            // range.
            string excludedVersions = BizSetting.GetByNameOrDefault("PosUpdate.ExcludedFromUpdateVersions", string.Empty);
            if (string.IsNullOrWhiteSpace(excludedVersions))
            {
                return false;
            }

            return excludedVersions.Split(StringExtensions.SemicolonSeparatorArray, StringSplitOptions.RemoveEmptyEntries)
                .Any(excludedVersion => MatchesIgnoringRevision(currentVersion, excludedVersion));
        }

        /// <summary>
        /// Возвращает true, если версия подходит под указанный шаблон без учёта ревизии
        /// </summary>
        /// <param name="version">Версия</param>
        /// <param name="pattern">Шаблон, с которым проверяем соответствие</param>
        /// <returns>True, если версия подходит под указанный шаблон, иначе - false</returns>
        public static bool MatchesIgnoringRevision(Version version, string pattern)
        {
            var actualVersion = version.Build < 0
                ? new Version(version.Major, version.Minor)
                : new Version(version.Major, version.Minor, version.Build);

            if (pattern.Contains('-'))
            {
                // Splits at the first hyphen only; an entry that fails to parse on either side
                // matches nothing.
                string[] patternVersions = pattern.Split(StringExtensions.HyphenSeparatorArray, 2);

                if (!Version.TryParse(patternVersions[0], out Version minVersion) ||
                    !Version.TryParse(patternVersions[1], out Version maxVersion))
                {
                    return false;
                }

                // Both bounds are inclusive: 1.2.3 matches "1.2.0-1.2.3".
                return actualVersion >= minVersion && actualVersion <= maxVersion;
            }

            if (!Version.TryParse(pattern, out Version patternVersion))
            {
                return false;
            }

            return actualVersion == patternVersion;
        }
    }
}
