/*
 * Lets a cache wrapper get a fresh expiry policy for each item it stores.
 */
namespace jalneLio.Common.PC.Cache
{
    using System.Runtime.Caching;

    public interface ICacheItemPolicyBuilder
    {
        CacheItemPolicy GetCacheItemPolicy();
    }
}
