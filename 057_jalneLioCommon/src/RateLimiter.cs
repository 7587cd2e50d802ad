using System;
using System.Collections.Concurrent;
using System.Threading;
using Brarovo.Framework.Common;

namespace jalneLio.Common {
    /// <summary>
    /// Классический rate limiter с частным ведерком на каждый ключ.
    /// За один тик ведерко наполняется на tokensPerTick.
    /// Каждый тик это msPerTick.
    /// Максимум в ведерке maxTokensCount.
    /// При этом минимальное количество токенов за запрос - 1.
    /// При этом все время идет обновление состояния на время запроса, даже если запрос не прошел.
    /// </summary>
    public class RateLimiter<T>
    {
        public int MsPerTick { get; }
        private readonly Func<RateLimit> rateLimitFactory;

        public RateLimiter(int tokensPerTick, int msPerTick, int maxTokensCount)
        {
            // Each key gets its own bucket on first use, and all buckets share these settings.
            rateLimitFactory = () => new RateLimit(tokensPerTick, msPerTick, maxTokensCount);
            MsPerTick = msPerTick;
        }

        internal class RateLimit {
            private readonly int
                maxTokensCount,
                minTokensToRefresh,
                msPerTick,
                tokensPerTick;

            private int tokensCount;
            private DateTime nextUpdateTime = DateTime.MinValue;
            private readonly ReaderWriterLockSlim rwLock = new ReaderWriterLockSlim();

            public RateLimit(int tokensPerTick, int msPerTick, int maxTokensCount) {
                this.tokensPerTick = tokensPerTick;
                this.msPerTick = msPerTick;
                this.maxTokensCount = maxTokensCount;
                // Refills are considered only below half capacity, which is at least 1, e.g. 10
                // max gives 5.
                minTokensToRefresh = Math.Max(maxTokensCount / 2, 1);
            }
            public bool TryTake(DateTime callTime) {
                if (tokensCount < minTokensToRefresh && nextUpdateTime < callTime) {
                    using (rwLock.GetWriteLock()) {
                        // Checked again under the lock so only one thread refills per tick.
                        if (nextUpdateTime < callTime) {
                            var remainingTokens = maxTokensCount - tokensCount;
                            // Elapsed ticks plus one, times tokensPerTick; e.g. 250 ms since the
                            // last update at 100 ms per tick with 2 per tick adds (2.5+1)*2=7,
                            // capped at free space.
                            var tokensToAdd = ((callTime - nextUpdateTime).TotalMilliseconds / msPerTick + 1) * tokensPerTick;
                            // в ведерке должно быть не более maxTokensCount токенов
                            if (tokensToAdd > remainingTokens) {
                                tokensToAdd = remainingTokens;
                            }
                            Interlocked.Add(ref tokensCount, (int) tokensToAdd);
                            nextUpdateTime = callTime.AddMilliseconds(msPerTick);
                        }
                    }
                }
                // A decrement below zero means the bucket was empty; the token is given back and
                // the call is refused.
                if (Interlocked.Decrement(ref tokensCount) < 0) {
                    Interlocked.Increment(ref tokensCount); // вернуть обратно
                    return false;
                } else {
                    return true;
                }
            }

            public TimeSpan GetWaitTimeToMatchLimit(DateTime callTime) {
                if (tokensCount <= 0 && nextUpdateTime > callTime) {
                    return nextUpdateTime - callTime;
                } else {
                    return TimeSpan.Zero;
                }
			}
        }
        private readonly ConcurrentDictionary<T, RateLimit> limitsByKey = new ConcurrentDictionary<T, RateLimit>();

        /// <summary>
        /// Пытается взять токен.
        /// Если не вышли за лимит - передает true, если вышли - false.
        /// </summary>
        public bool TryTake(T key, DateTime callTime)
        {
            // A null key is never limited.
            return key != null ? limitsByKey.GetOrAdd(key, rateLimitFactory).TryTake(callTime) : true;
        }


		/// <summary>
		/// Возвращает время, через которое можно возобновить запросы по <paramref name="key"/>, или TimeSpan.Zero, если к нему есть свободные слоты.
		/// </summary>
		public TimeSpan GetWaitTimeToMatchLimit(T key, DateTime callTime)
		{
			return key != null ? limitsByKey.GetOrAdd(key, rateLimitFactory).GetWaitTimeToMatchLimit(callTime) : TimeSpan.Zero;
		}
    }
}
