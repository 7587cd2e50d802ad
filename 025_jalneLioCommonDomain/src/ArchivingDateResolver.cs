/*
 * Returns the first day of the previous UTC year and caches it. The cache is kept until the clock
 * moves into a later year, and Reset clears it so the next call recomputes.
 */
using System;
using daldeZa.Common.Periodical;

namespace jalneLio.Common.Domain
{
    public class ArchivingDateResolver : IArchivingDateResolver
    {
        public DateTime GetArchivingDate()
        {
            if (cachedValue != null)
            {
                // A value cached for year Y is reused while the current UTC year is at most Y+1.
                // After that it is recomputed and the cache is overwritten.
                if (SystemTime.UtcNow.Year - 1 <= cachedValue.Value.Year)
                {
                    return cachedValue.Value;
                }
            }
            cachedValue = GetFirstDayOfPreviousYearUtc();
            return cachedValue.Value;
        }

        public void Reset()
        {
            cachedValue = null;
        }

        private static DateTime GetFirstDayOfPreviousYearUtc()
        {
            return new DateTime(SystemTime.UtcNow.Year - 1, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        }

        private DateTime? cachedValue;
    }
}
