/*
 * Gives each cache item a sliding expiry of one hour, so every access to the item restarts its
 * hour.
 */
namespace jalneLio.Common.PC.Cache
{
    using System;
    using System.Runtime.Caching;

    public class CachePolicyOneHour : ICacheItemPolicyBuilder
    {
        private static readonly TimeSpan OneHour = TimeSpan.FromHours(1);

        public CacheItemPolicy GetCacheItemPolicy()
        {
            return new CacheItemPolicy { SlidingExpiration = OneHour };
        }
    }
}
