using System;
using System.Collections.Generic;
using NHibernate.Cache;

namespace jalneLio.Common.Hibernate
{
	/// <summary>
	/// Gives NHibernate a fresh, independent LocalCache for each region it asks for and ignores the
	/// supplied properties. Start and Stop do nothing.
	/// </summary>
	public sealed class LocalCacheProvider : ICacheProvider
	{
		public ICache BuildCache(String regionName, IDictionary<String, String> properties)
		{
			return new LocalCache(regionName);
		}

		public long NextTimestamp()
		{
			return Timestamper.Next();
		}

		public void Start(IDictionary<string, string> properties)
		{
		}

		public void Stop()
        {
        }
	}
}
