/*
 * Wraps a dedicated MemoryCache whose name carries a per-instance GUID suffix and whose memory cap
 * is given in megabytes. Every Set and Add asks the policy builder for a fresh policy, so expiry
 * is computed when each item is written.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.Caching;

namespace jalneLio.Common.Cache
{
	public class MemoryCacheValueTypeWrapper<T>
	{
		public MemoryCacheValueTypeWrapper(string cacheNamePrefix, ICacheItemPolicyBuilder policyBuilder, int cacheMemoryLimitMb)
		{
			this.policyBuilder = policyBuilder;
			// instanceId is set by its initializer before this body runs, so the prefix "users"
			// yields a name like "users_<guid>", unique per wrapper.
			Cache  = new MemoryCache(
				cacheNamePrefix + "_" + instanceId,
				new NameValueCollection {
					{ "cacheMemoryLimitMegabytes", cacheMemoryLimitMb.ToString() }
				});
		}

		public void Set(string key, T value)
		{
			Cache.Set(key, value, policyBuilder.GetCacheItemPolicy());
		}

		public bool Add(string key, T value)
		{
			return Cache.Add(key, value, policyBuilder.GetCacheItemPolicy());
		}

		public T GetOrAdd(string key, Func<T> valueFunc)
		{
			var item = Cache.Get(key);
			// A null lookup means the key is missing or expired. A null from valueFunc is returned
			// but never cached, so it is recomputed on the next call.
			if (item != null)
				return (T) item;
			var value = valueFunc();
			if (value != null)
				Add(key, value);
			return value;
		}

		public void Remove(string key)
		{
			Cache.Remove(key);
		}

		public void Clear()
		{
			foreach (var item in Cache)
				Cache.Remove(item.Key);
		}

		private readonly ICacheItemPolicyBuilder policyBuilder;
		protected readonly MemoryCache Cache;

		private readonly Guid instanceId = Guid.NewGuid();
	}
}
