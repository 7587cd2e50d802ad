/*
 * Tracks a time budget through a CancellationToken, which comes from a timed source, from the
 * caller's token, or from both linked together. Elapsed and LeftTimeout are measured with
 * SystemTime.Now from WhenStarted. ThrowIfTimeOver and IsTimeOver only check whether the token is
 * cancelled.
 */
using System;
using System.Threading;
using jalneLio.Common.Exceptions;

namespace jalneLio.Common
{
    public sealed class TimeoutTracker : ITimeoutTracker, IDisposable
    {
        /// <summary>
        /// Null when the tracker only wraps a caller's token. Dispose releases only this owned
        /// source, never the caller's token.
        /// </summary>
        private readonly CancellationTokenSource cancellationTokenSource;

        public DateTime WhenStarted { get; }
        public CancellationToken CancellationToken { get; }
        public TimeSpan FullTimeout { get; }
        public TimeSpan LeftTimeout => FullTimeout - Elapsed;
        public TimeSpan Elapsed => SystemTime.Now - WhenStarted;

        public TimeoutTracker(TimeSpan fullTimeout)
        {
            // The timer starts before WhenStarted is set, and FullTimeout keeps the value that was
            // passed in, not the adjusted one.
            cancellationTokenSource = new CancellationTokenSource(CancellationTokenUtils.GetSafeCancellationTokenTimeout(fullTimeout));
            CancellationToken = cancellationTokenSource.Token;
            FullTimeout = fullTimeout;
            WhenStarted = SystemTime.Now;
        }

        /// <summary>
        /// No source is owned here, and FullTimeout stays TimeSpan.Zero.
        /// </summary>
        public TimeoutTracker(CancellationToken cancellationToken)
        {
            CancellationToken = cancellationToken;
            WhenStarted = SystemTime.Now;
        }

        public TimeoutTracker(CancellationToken cancellationToken, TimeSpan? fullTimeout)
        {
            if (fullTimeout == null)
            {
                if (cancellationToken == CancellationToken.None)
                {
                    throw new ArgumentException("Cancellation token can't be 'None' when timeout not defined.", nameof(cancellationToken));
                }
                CancellationToken = cancellationToken;
            }
            else
            {
                // Here FullTimeout stores the adjusted value from CancellationTokenUtils.
                var safeTimeout = CancellationTokenUtils.GetSafeCancellationTokenTimeout(fullTimeout.Value);
                FullTimeout = safeTimeout;

                if (cancellationToken != CancellationToken.None)
                {
                    // Linking lets either the caller's token or the timeout cancel
                    // CancellationToken.
                    cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

                    if (safeTimeout == TimeSpan.Zero)
                    {
                        // Cancel runs synchronously, so a zero timeout leaves the token already
                        // cancelled when the constructor returns.
                        cancellationTokenSource.Cancel();
                    }
                    else
                    {
                        cancellationTokenSource.CancelAfter(safeTimeout);
                    }
                    CancellationToken = cancellationTokenSource.Token;
                }
                else
                {
                    cancellationTokenSource = new CancellationTokenSource(safeTimeout);
                    CancellationToken = cancellationTokenSource.Token;
                }
            }

            WhenStarted = SystemTime.Now;
        }

        /// <summary>
        /// A token of None with a 5 s timeout still has a value, so it goes to the two-argument
        /// constructor, which creates a plain timed source. A null token with a timeout uses the
        /// timeout-only constructor. Returns null when there is neither a token nor a timeout.
        /// </summary>
        public static TimeoutTracker GetTrackerOrNull(CancellationToken? cancellationToken, TimeSpan? fullTimeout)
        {
            if ((cancellationToken == null || cancellationToken == CancellationToken.None) && fullTimeout == null)
            {
                return null;
            }

            if (cancellationToken != null)
            {
                return new TimeoutTracker(cancellationToken.Value, fullTimeout);
            }
            else
            {
                return new TimeoutTracker(fullTimeout.Value);
            }
        }

        /// <summary>
        /// The token can also be cancelled by the caller's linked token, and that case throws the
        /// same timeout exception.
        /// </summary>
        public void ThrowIfTimeOver()
        {
            if (CancellationToken.IsCancellationRequested)
            {
                throw new TimeoutTrackerException($"Elapsed time ({(long)Elapsed.TotalMilliseconds} ms.) had limited full timeout.)");
            }
        }

        public bool IsTimeOver => CancellationToken.IsCancellationRequested;

        #region IDispose

        public void Dispose()
        {
			cancellationTokenSource?.Dispose();
		}

        #endregion
    }
}
