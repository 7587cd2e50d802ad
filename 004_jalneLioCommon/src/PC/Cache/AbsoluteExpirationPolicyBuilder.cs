/*
 * Builds cache policies that expire a fixed number of minutes after the policy is requested, using
 * SystemTime.Now. For example, 30 requested at 10:00 expires at 10:30, and reads do not extend it.
 */
namespace jalneLio.Common.PC.Cache
{
    using System.Runtime.Caching;

    public class AbsoluteExpirationPolicyBuilder : ICacheItemPolicyBuilder
    {
        private readonly double expireMinutes;

        public AbsoluteExpirationPolicyBuilder(double expireMinutes)
        {
            this.expireMinutes = expireMinutes;
        }

        public CacheItemPolicy GetCacheItemPolicy()
        {
            return new CacheItemPolicy { AbsoluteExpiration = SystemTime.Now.AddMinutes(expireMinutes) };
        }
    }
}
