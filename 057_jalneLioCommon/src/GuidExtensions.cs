/*
 * Guid helpers that treat a null or Guid.Empty as missing, and parse strings into a nullable Guid
 * instead of throwing.
 */
using System;

namespace jalneLio.Common
{
    public static class GuidExtensions
    {
        public static bool IsNullOrEmpty(this Guid? guid)
        {
            return !guid.HasValue || guid.Value == Guid.Empty;
        }

        public static Guid? TryParseGuid(this string value)
        {
            return Guid.TryParse(value, out var guid)
                ? guid
                : (Guid?)null;
        }
    }
}
