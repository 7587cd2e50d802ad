/*
 * Gives every inserted item an infinite absolute expiration, so entries leave only when removed or
 * when the cache trims them under memory pressure.
 */
using System.Runtime.Caching;

namespace jalneLio.Common.PC.Cache
{
	public class InfiniteExpirationPolicyBuilder : ICacheItemPolicyBuilder
	{
		private readonly System.DateTimeOffset absoluteExpiration;

		public InfiniteExpirationPolicyBuilder()
		{
			absoluteExpiration = ObjectCache.InfiniteAbsoluteExpiration;	
		}

		public CacheItemPolicy GetCacheItemPolicy()
		{
			return new CacheItemPolicy { AbsoluteExpiration = absoluteExpiration };
		}
	}
}
