/*
 * Wraps a private MemoryCache with typed get, set and get-or-add operations. The cache name joins
 * the given prefix with a per-instance Guid, so each wrapper gets its own name, and the memory
 * limit is passed in through the cacheMemoryLimitMegabytes setting. Every Set and Add asks the
 * policy builder for a new policy, so time-based expirations are computed at the moment of
 * insertion.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.Caching;
using System.Threading.Tasks;

namespace jalneLio.Common.PC.Cache
{
	public class MemoryCacheValueTypeWrapper<T>
	{
		private readonly Guid instanceId = Guid.NewGuid();

		private readonly ICacheItemPolicyBuilder policyBuilder;

		protected readonly MemoryCache Cache;

		public MemoryCacheValueTypeWrapper(string cacheNamePrefix, ICacheItemPolicyBuilder policyBuilder, int cacheMemoryLimitMb)
		{
			this.policyBuilder = policyBuilder;

			var config = new NameValueCollection
			{
				{ "cacheMemoryLimitMegabytes", cacheMemoryLimitMb.ToString() }
			};

			Cache = new MemoryCache($"{cacheNamePrefix}_{instanceId}", config);
		}

		public T Get(string key)
		{
			var cached = Cache.Get(key);
			// A miss returns default(T), so for value types a missing key and a stored zero look
			// the same; Contains tells them apart.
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
			return Cache.Add(key, value, policyBuilder.GetCacheItemPolicy());
		}

		public T GetOrAdd(string key, Func<T> valueFunc)
		{
			var cached = Cache.Get(key);

			if (cached != null)
			{
				return (T)cached;
			}

			var result = valueFunc();

			// MemoryCache refuses a null value, so a null result is handed back uncached.
			if (result != null)
			{
				// Add leaves in place any entry another caller stored meanwhile, while this call
				// still returns its own result.
				Add(key, result);
			}
			
			return result;
		}

		public async Task<T> GetOrAddAsync(string key, Func<Task<T>> valueFunc)
		{
			var cached = Cache.Get(key);

			if (cached != null)
			{
				return (T)cached;
			}

			var result = await valueFunc().ConfigureAwait(false);

			if (result != null)
			{
				Add(key, result);
			}

			return result;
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
