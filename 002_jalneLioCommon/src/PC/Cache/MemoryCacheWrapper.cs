/*
 * Extends the typed cache wrapper with bulk reads over the same underlying MemoryCache: several
 * keys at once, the whole content as a dictionary, or just the keys.
 */
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Cache;

namespace jalneLio.Common.PC.Cache
{
	public class MemoryCacheWrapper<T> : MemoryCacheValueTypeWrapper<T>, IMemoryCacheWrapper<T>
	{
		public MemoryCacheWrapper(string cacheNamePrefix, ICacheItemPolicyBuilder policyBuilder, int cacheMemoryLimitMb) : base(cacheNamePrefix, policyBuilder, cacheMemoryLimitMb)
		{
		}

		public IDictionary<string, object> GetValues(IEnumerable<string> keys)
		{
			// Keys not in the cache are left out of the returned dictionary.
			return Cache.GetValues(keys);
		}

		/// <summary>
		/// Получить весь кэш в виде словаря
		/// </summary>
		/// <returns></returns>
		public Dictionary<string, T> ToDictionary()
		{
			return Cache.ToDictionary(pair => pair.Key, pair => (T)pair.Value);
		}

		/// <summary>
		/// Получить список всех ключей
		/// </summary>
		/// <returns></returns>
		public List<string> GetKeys()
		{
			return Cache.Select(p => p.Key).ToList();
		}
	}
}
