using System;
using System.Runtime.Caching;

namespace jalneLio.Common.PC.Cache
{
	/// <summary>
	/// Creating cache policy where elements are forcibly removed from the cache only by timeout of the one hour
	/// </summary>
	/// <remarks>
	/// Doesn't track changes that may occured in the data source.
	/// </remarks>
	public class CachePolicyOneHour : ICacheItemPolicyBuilder
	{
		private static readonly TimeSpan OneHour = TimeSpan.FromHours(1);

		public CacheItemPolicy GetCacheItemPolicy()
		{
			// Sliding, not absolute: each access resets the one-hour timer.
			return new CacheItemPolicy { SlidingExpiration = OneHour };
		}
	}
}
