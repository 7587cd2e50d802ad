using System;

namespace jalneLio.Common
{
    public static class CancellationTokenUtils
    {
        /// <summary>Longest delay CancellationTokenSource takes: int.MaxValue ms, about 24.8 days.</summary>
        public static readonly TimeSpan MaxTimeout = TimeSpan.FromMilliseconds(int.MaxValue);

        /// <summary>
        /// Brings a timeout into the range CancellationTokenSource accepts: a span already passed
        /// gives zero (cancel at once), a longer one than MaxTimeout gives MaxTimeout.
        /// </summary>
        public static TimeSpan GetSafeCancellationTokenTimeout(TimeSpan timeout)
        {
            if (timeout < TimeSpan.Zero)
                return TimeSpan.Zero;

            return timeout > MaxTimeout ? MaxTimeout : timeout;
        }

        /// <summary>The same for a timeout given in milliseconds.</summary>
        public static TimeSpan GetSafeCancellationTokenTimeout(this int milliseconds)
        {
            return GetSafeCancellationTokenTimeout(TimeSpan.FromMilliseconds(milliseconds));
        }
    }
}
