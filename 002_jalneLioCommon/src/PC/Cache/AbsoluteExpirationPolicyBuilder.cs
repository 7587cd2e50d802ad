using System.Runtime.Caching;

namespace jalneLio.Common.PC.Cache
{
	/// <summary>
	/// Creating of cache policy by absolute expiration time
	/// </summary>
	public class AbsoluteExpirationPolicyBuilder : ICacheItemPolicyBuilder
	{
		private readonly double expireMinutes;

		public AbsoluteExpirationPolicyBuilder(double expireMinutes)
		{
			this.expireMinutes = expireMinutes;
		}

		public CacheItemPolicy GetCacheItemPolicy()
		{
			// The expiry is computed when each policy is requested, so every Set or Add gets its
			// own deadline, for example now plus 30 minutes.
			return new CacheItemPolicy { AbsoluteExpiration = SystemTime.Now.AddMinutes(expireMinutes) };
		}
	}
}
