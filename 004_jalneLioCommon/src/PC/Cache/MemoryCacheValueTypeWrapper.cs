/*
 * Wraps a private MemoryCache typed to T, taking a new expiry policy from the injected builder on
 * every write. Get returns default(T) for a missing entry.
 */
namespace jalneLio.Common.PC.Cache
{
    using System;
    using System.Collections.Specialized;
    using System.Runtime.Caching;

    public class MemoryCacheValueTypeWrapper<T>
    {
        protected readonly MemoryCache Cache;
        private readonly ICacheItemPolicyBuilder policyBuilder;
        private readonly Guid instanceId = Guid.NewGuid();

        public MemoryCacheValueTypeWrapper(string cacheNamePrefix, ICacheItemPolicyBuilder policyBuilder, int cacheMemoryLimitMb)
        {
            this.policyBuilder = policyBuilder;

            NameValueCollection config = new NameValueCollection { { "cacheMemoryLimitMegabytes", cacheMemoryLimitMb.ToString() } };

            // The per-instance Guid keeps instances with the same prefix in separate caches. A
            // memory limit of 0 lets MemoryCache choose its own limit.
            Cache = new MemoryCache(cacheNamePrefix + "_" + instanceId, config);
        }

        public T Get(string key)
        {
            // A missing entry gives default(T), also for a value-type T.
            var cached = Cache.Get(key);
            return cached != null ? (T)cached : default(T);
        }

        public void Set(string key, T value)
        {
            Cache.Set(key, value, policyBuilder.GetCacheItemPolicy());
        }

        public bool Contains(string key)
        {
            return Cache.Contains(key);
        }

        public bool Add(string key, T value)
        {
            // Unlike Set, Add leaves an existing entry in place and returns false.
            return Cache.Add(key, value, policyBuilder.GetCacheItemPolicy());
        }

        /// <summary>
        /// This method takes no lock: two callers that miss the same key may both run valueFunc.
        /// Add keeps the first stored value, but each caller returns its own result. A null result
        /// is returned without being cached.
        /// </summary>
        public T GetOrAdd(string key, Func<T> valueFunc)
        {
            var value = Cache.Get(key);

            if (value != null)
            {
                return (T)value;
            }

            var newValue = valueFunc();
            if (newValue == null)
            {
                return newValue;
            }

            Add(key, newValue);
            return newValue;
        }

        public void Remove(string key)
        {
            Cache.Remove(key);
        }

        public void Clear()
        {
            foreach (var item in Cache)
            {
                Cache.Remove(item.Key);
            }
        }
    }
}
