/*
 * Gives cache items a policy that never expires by time, using
 * ObjectCache.InfiniteAbsoluteExpiration; items still leave the cache through removal or memory
 * trimming.
 */
namespace jalneLio.Common.PC.Cache
{
    using System;
    using System.Runtime.Caching;

    public class InfiniteExpirationPolicyBuilder : ICacheItemPolicyBuilder
    {
        private readonly DateTimeOffset absoluteExpiration;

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
