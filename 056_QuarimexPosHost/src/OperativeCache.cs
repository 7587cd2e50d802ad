/*
 * Caches responses keyed by request id, but only when a TTL is supplied; with a null TTL every
 * read returns default and writes, removals and resets do nothing. A read hits only if the stored
 * request equals the incoming one and is younger than the TTL. An expired hit returns default and
 * starts a background sweep. Writes count entries placed since the last sweep and start a sweep
 * once that count passes 50.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using Quarimex.Pos.Contracts.Data;
using jalneLio.Common;

namespace Quarimex.Pos.Host
{
    internal class OperativeCache<TResponse> : IOrderDependentCache
    {
        private const int EntriesPlacedBeforeCleaning = 50;
        private readonly TimeSpan? cacheTtl;
        private volatile int entriesPlacedSinceLastCleanse;
        private readonly ConcurrentDictionary<Guid, TimedResponse> cache = new ConcurrentDictionary<Guid, TimedResponse>();

        public OperativeCache(TimeSpan? cacheTtl)
        {
            this.cacheTtl = cacheTtl;
        }

        public TResponse this[IPosCachedRequest request]
        {
            get
            {
                if (cacheTtl == null)
                {
                    return default(TResponse);
                }

                // Matching the id alone is not enough; an equal request is also required, so a
                // different request that reuses the id misses. With a 5 minute TTL, an entry
                // stored at 10:00 and read at 10:06 fails the age check because 10:05 is earlier
                // than 10:06.
                if (cache.TryGetValue(request.RequestId, out var timedResponse) && Equals(timedResponse.Request, request))
                {
                    if (timedResponse.Timestamp.Add(cacheTtl.Value) < SystemTime.Now)
                    {
                        Task.Factory.StartNew(CleanupCache);
                        return default(TResponse);
                    }

                    return timedResponse.Response;
                }

                return default(TResponse);
            }
            set
            {
                if (cacheTtl == null)
                {
                    return;
                }

                cache[request.RequestId] = new TimedResponse(DateTime.Now, request, value);
                ++entriesPlacedSinceLastCleanse;

                // The 51st write since the last sweep starts one. Every later write also starts
                // one until a sweep resets the counter.
                if (entriesPlacedSinceLastCleanse > EntriesPlacedBeforeCleaning)
                {
                    Task.Factory.StartNew(CleanupCache);
                }
            }
        }

        public void Remove(IOrderDependentPosCacheRequest request)
        {
            if (cacheTtl == null)
            {
                return;
            }

            cache.TryRemove(request.OrderId, out var _);
        }

        public void Reset()
        {
            if (cacheTtl == null)
            {
                return;
            }

            cache.Clear();
        }

        private struct TimedResponse
        {
            public TimedResponse(DateTime timestamp, IPosCachedRequest request, TResponse response) : this()
            {
                Request = request;
                Response = response;
                Timestamp = timestamp;
            }

            public DateTime Timestamp { get; private set; }
            public IPosCachedRequest Request { get; private set; }
            public TResponse Response { get; private set; }
        }

        /// <summary>
        /// Removes entries stamped at or before now minus the TTL. Keys are collected into an array
        /// first, and only then removed. The lock keeps concurrent sweeps from overlapping, and it
        /// runs only from paths that already checked the TTL is set.
        /// </summary>
        private void CleanupCache()
        {
            var outdatedTimestamp = SystemTime.Now - cacheTtl.Value;
            lock (cache)
            {
                foreach (var key in cache.Where(x => x.Value.Timestamp <= outdatedTimestamp).Select(x => x.Key).ToArray())
                {
                    cache.TryRemove(key, out _);
                }

                entriesPlacedSinceLastCleanse = 0;
            }
        }
    }
}
