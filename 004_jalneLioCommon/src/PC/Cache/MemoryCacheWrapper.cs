/*
 * Adds bulk reads over the same MemoryCache: the values for several keys, a typed copy of every
 * entry, and the list of current keys. ToDictionary casts each stored value to T.
 */
namespace jalneLio.Common.PC.Cache
{
    using System.Collections.Generic;
    using System.Linq;
    using jalneLio.Common.Cache;

    public class MemoryCacheWrapper<T> : MemoryCacheValueTypeWrapper<T>, IMemoryCacheWrapper<T>
    {
        public MemoryCacheWrapper(string cacheNamePrefix, ICacheItemPolicyBuilder policyBuilder, int cacheMemoryLimitMb)
            : base(cacheNamePrefix, policyBuilder, cacheMemoryLimitMb)
        {
        }

        public IDictionary<string, object> GetValues(IEnumerable<string> keys)
        {
            return Cache.GetValues(keys);
        }

        public Dictionary<string, T> ToDictionary()
        {
            return Cache.ToDictionary(pair => pair.Key, pair => (T)pair.Value);
        }

        public List<string> GetKeys()
        {
            return Cache.Select(p => p.Key).ToList();
        }
    }
}
