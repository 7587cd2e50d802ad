/*
 * Builds cache policies whose absolute expiry is the fixed span added to SystemTime.Now, read each
 * time a policy is requested.
 */
using System;
using System.Runtime.Caching;

namespace jalneLio.Common.Cache
{
	public class AbsoluteExpirationPolicyBuilder : ICacheItemPolicyBuilder
	{
		public AbsoluteExpirationPolicyBuilder(TimeSpan expireAfter)
		{
			this.expireAfter = expireAfter;
		}

		public CacheItemPolicy GetCacheItemPolicy()
		{
			return new CacheItemPolicy {
				AbsoluteExpiration = SystemTime.Now + expireAfter
			};
		}

		private readonly TimeSpan expireAfter;
	}
}
