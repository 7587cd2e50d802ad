/*
 * Serializes cache access with a reader-writer lock over a private cache that uses one-hour
 * sliding expiry. Plain reads share the read lock. GetOrAdd runs the value factory under the write
 * lock, so at most one factory call for the cache runs at a time and readers wait during it.
 */
namespace jalneLio.Common.PC.Cache
{
    using System;
    using System.Threading;
    using jalneLio.Common;
    using jalneLio.Common.PC;

    public class ThreadSafeMemoryCache<T>
    {
        private readonly MemoryCacheValueTypeWrapper<T> cache;
        private readonly ReaderWriterLockSlim cacheLock = new ReaderWriterLockSlim();

        public ThreadSafeMemoryCache()
        {
            // An empty prefix gives a cache name of "_" followed by a Guid. A limit of 0 leaves
            // sizing to MemoryCache.
            this.cache = new MemoryCacheValueTypeWrapper<T>(string.Empty, new CachePolicyOneHour(), 0);
        }

        public T Get(string key)
        {
            cacheLock.EnterReadLock();
            try
            {
                return cache.Get(key);
            }
            finally
            {
                cacheLock.ExitReadLock();
            }
        }

        public T GetOrAdd(string key, Func<string, T> func)
        {
            // Only one thread can hold the upgradeable lock, so GetOrAdd calls run one after
            // another while Get readers keep going.
            cacheLock.EnterUpgradeableReadLock();
            try
            {
                var cached = cache.Get(key);
                // Contains tells a stored entry from a missing one, also for a value-type T.
                if (cache.Contains(key))
                {
                    return cached;
                }

                cacheLock.EnterWriteLock();
                try
                {
                    cached = cache.Get(key);
                    if (cache.Contains(key))
                    {
                        return cached;
                    }

                    // The factory runs inside the write lock, so a slow factory blocks every Get
                    // and Clear until it returns.
                    var returnVal = func(key);
                    // MemoryCache refuses a null value, so a null result is handed back uncached.
                    if (returnVal != null)
                    {
                        cache.Set(key, returnVal);
                    }

                    return returnVal;
                }
                finally
                {
                    cacheLock.ExitWriteLock();
                }
            }
            finally
            {
                cacheLock.ExitUpgradeableReadLock();
            }
        }

        public void Clear()
        {
            cacheLock.EnterWriteLock();
            try
            {
                cache.Clear();
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }
    }
}
