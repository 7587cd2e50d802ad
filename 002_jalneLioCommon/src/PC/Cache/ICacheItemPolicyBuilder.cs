/*
 * Supplies the expiration policy applied to each item as it is inserted.
 */
using System.Runtime.Caching;

namespace jalneLio.Common.PC.Cache
{
	public interface ICacheItemPolicyBuilder
	{
		CacheItemPolicy GetCacheItemPolicy();
	}
}
