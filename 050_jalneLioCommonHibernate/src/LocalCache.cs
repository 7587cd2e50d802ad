/*
 * Keeps cached entries in an in-process concurrent dictionary, stamping each value with the time
 * it was stored. Put always overwrites and restamps. Get treats any entry at least as old as the
 * object lifetime as absent. The lifetime is looked up lazily from the Spring context.
 */
using System;
using System.Collections.Concurrent;
using NHibernate.Cache;
using Spring.Context.Support;
using Spring.Objects.Factory;

namespace jalneLio.Common.Hibernate
{
	public sealed class LocalCache : ICache
	{
		private readonly string regionName;

		/// <summary>
		/// Falls back to ten minutes on any lookup or cast failure. PublicationOnly lets concurrent
		/// first readers each run the lookup, with one result kept. As an instance field, it is
		/// resolved separately per region.
		/// </summary>
		private readonly Lazy<TimeSpan> ObjectLifetime = new Lazy<TimeSpan>(
            () =>
            {
                try
                {
                    return (TimeSpan)ContextRegistry.GetContext().GetObject("localCacheObjectLifetime");
                }
                catch (Exception)
                {
                    return TimeSpan.FromMinutes(10);
                }
            }, System.Threading.LazyThreadSafetyMode.PublicationOnly);

        private readonly ConcurrentDictionary<object, Tuple<object, DateTime>> cache = new ConcurrentDictionary<object, Tuple<object, DateTime>>();

        public LocalCache(string regionName)
        {
			this.regionName = regionName;
		}

        public object Get(object key)
        {
            Tuple<object, DateTime> val;
            // Strict less-than: with a 10 minute lifetime, a value stored at 12:00 is returned
            // until just before 12:10. Expired entries stay in the dictionary until overwritten or
            // removed.
            if (cache.TryGetValue(key, out val) && SystemTime.Now - val.Item2 < ObjectLifetime.Value)
                return val.Item1;

            return null;
        }

        public void Put(object key, object value)
        {
            var newVal = new Tuple<object, DateTime>(value, SystemTime.Now);
            // Overwriting also restamps the entry, so its age starts again from zero.
            cache.AddOrUpdate(key, newVal, (k, v) => newVal);
        }

        public void Remove(object key)
        {
            Tuple<object, DateTime> val;
            // Removing a missing key does nothing.
            cache.TryRemove(key, out val);
        }

        public void Clear()
        {
        }

        public void Destroy()
        {
        }

        public void Lock(object key)
        {
            // local cache is always atomic
        }

        public void Unlock(object key)
        {
            // local cache is always atomic
        }

        public long NextTimestamp()
        {
            return Timestamper.Next();
        }

        public int Timeout
        {
            get
            {
                return Timestamper.OneMs * 60 * 1000; // 1 min
            }
        }

        public string RegionName
        {
            get
            {
                return regionName;
            }
        }
	}
}
