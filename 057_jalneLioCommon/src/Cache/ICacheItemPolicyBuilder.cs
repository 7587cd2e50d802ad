/*
 * Contract for producing the CacheItemPolicy that the cache wrappers attach to every stored item.
 */
using System.Runtime.Caching;

namespace jalneLio.Common.Cache
{
	public interface ICacheItemPolicyBuilder
	{
		CacheItemPolicy GetCacheItemPolicy();
	}
}
