/*
 * Adds typed reads on top of the base wrapper: single lookups that fall back to default(T),
 * untyped bulk lookups, and a typed snapshot of all entries.
 */
using System.Collections.Generic;
using System.Linq;

namespace jalneLio.Common.Cache
{
	public class MemoryCacheWrapper<T> : MemoryCacheValueTypeWrapper<T>
	{
		public MemoryCacheWrapper(string cacheNamePrefix, ICacheItemPolicyBuilder policyBuilder, int cacheMemoryLimitMb) : base(cacheNamePrefix, policyBuilder, cacheMemoryLimitMb)
		{
		}

		public T Get(string key)
		{
			// A missing or expired key yields default(T), also for value types.
			var cached = Cache.Get(key);
			return cached != null ? (T)cached : default(T);
		}

		public IDictionary<string, object> GetValues(IEnumerable<string> keys)
		{
			return Cache.GetValues(keys);
		}

		public Dictionary<string, T> ToDictionary()
		{
			// Each stored value is cast to T, so an entry of another type makes this throw.
			return Cache.ToDictionary(pair => pair.Key, pair => (T) pair.Value);
		}
	}
}
