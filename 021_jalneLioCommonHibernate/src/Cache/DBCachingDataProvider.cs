/*
 * Read-through cache over database lookups. Values are looked up in an IMemoryCacheWrapper by the
 * key's string form. Only on a miss is the caller's delegate run against the session, and any
 * non-null result is then stored. Single and batch lookups share one query counter. As an
 * IEntityOfTypeCommitedListener for TValue, a committed change of that type empties the whole
 * cache rather than evicting single entries.
 */
namespace jalneLio.Common.Hibernate.Cache
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;

	using jalneLio.Common.Cache;
    using jalneLio.Common.Hibernate.Exceptions;
    using jalneLio.Common.Hibernate.Notify;
    using jalneLio.Common.Logging;

	using NHibernate;

    public delegate TValue GetByKeyFromDb<in TKey, out TValue>(ISession session, TKey key);
    public delegate IDictionary<TKey, TValue> GetByKeysFromDb<TKey, TValue>(ISession session, IEnumerable<TKey> keys);

	public class DBCachingDataProvider<TKey, TValue> : IEntityOfTypeCommitedListener {
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(DBCachingDataProvider<TKey, TValue>));
	    protected readonly IMemoryCacheWrapper<TValue> Cache;
	    private readonly string keyNotFoundMessage;
	    private readonly Type[] cachedTypes;

	    /// <summary>
	    /// Counts delegate calls across threads, with an info line logged on each hundredth call.
	    /// </summary>
	    private int totalCounter = 0;

	    public DBCachingDataProvider(IMemoryCacheWrapper<TValue> cache) {
	        this.Cache = cache;
	        keyNotFoundMessage = "Can't get value by key={0} from " + this.GetType().Name;
	        this.cachedTypes = new[] {typeof(TValue)};
	    }

	    public TValue TryGet(ISession session, TKey key, GetByKeyFromDb<TKey, TValue> getByKeyFromDB) {
	        if (key == null)
	            throw new ArgumentException("key");
	        // Keys whose string form is empty or whitespace return default without touching the
	        // cache or the database.
	        var stringKey = key.ToString();
	        if (string.IsNullOrWhiteSpace(stringKey))
	            return default(TValue);

	        var cachedValue = this.Cache.Get(stringKey);
	        if (cachedValue != null)
	            return cachedValue;

	        var dbValue = getByKeyFromDB(session, key);
	        
	        Interlocked.Increment(ref totalCounter);
	        if (totalCounter > 0 && totalCounter % 100 == 0)
	            Log.InfoFormat("{0}: Total number of queries {1}.", this.GetType(), totalCounter);

	        // A null result is not cached, so a missing key queries the database again on every
	        // call.
	        if (dbValue != null) {
	            this.Cache.Add(stringKey, dbValue);
	            return dbValue;
	        }

	        return default(TValue);
	    }

	    /// <summary>
	    /// Duplicate keys, or distinct keys with the same ToString, make the ToDictionary below
	    /// throw.
	    /// </summary>
	    public IDictionary<TKey, TValue> TryGetValues(ISession session, IEnumerable<TKey> keys, GetByKeysFromDb<TKey, TValue> getByKeysFromDB)
        {
            if (!keys.Any())
                return new Dictionary<TKey, TValue>();
            var stringKeys = keys.ToDictionary(key => key.ToString(), key => key);
            IDictionary<string, object> itemsFromCache = this.Cache.GetValues(stringKeys.Keys) ?? new Dictionary<string, object>();
            // Fast path: every key was found in the cache, so no database call is made.
            if (itemsFromCache.Count() == stringKeys.Count)
            {
                return itemsFromCache.ToDictionary(item => stringKeys[item.Key], item => (TValue)item.Value);
            }
            // Only keys absent from the cache go to the delegate. For keys 1, 2 and 3 with "1" and
            // "3" cached, only [2] is sent.
            var keysToRefreshByValueType = stringKeys
                .Where(kv => !itemsFromCache.ContainsKey(kv.Key))
                .Select(kv => kv.Value)
                .ToList();
            var dbValues = getByKeysFromDB(session, keysToRefreshByValueType);

            Interlocked.Increment(ref totalCounter);
            if (totalCounter > 0 && totalCounter % 100 == 0)
                Log.InfoFormat("{0}: Total number of queries {1}.", this.GetType(), totalCounter);

            // Each returned entry is added to the result map and later mapped back through
            // stringKeys, so the delegate may return only keys it was given. Keys it does not
            // return are left out of the result.
            foreach (var dbValue in dbValues)
            {
                this.Cache.Add(dbValue.Key.ToString(), dbValue.Value);
                itemsFromCache.Add(dbValue.Key.ToString(), dbValue.Value);
            }
            return itemsFromCache.ToDictionary(item => stringKeys[item.Key], item => (TValue)item.Value);
        }

        /// <summary>
        /// Same lookup as TryGet, but a null result becomes a DataAccessException naming the key.
        /// </summary>
        public TValue Get(ISession session, TKey key, GetByKeyFromDb<TKey, TValue> getByKeyFromDB) {
	        var value = this.TryGet(session, key, getByKeyFromDB);
			if (value == null)
				throw new DataAccessException(string.Format(keyNotFoundMessage, key));
			return value;
	    }

		public void InvalidateCache(TKey key) {
		    this.Cache.Remove(key.ToString());
		}

	    public void ClearCache()
	    {
	        this.Cache.Clear();
	    }

        public Type[] TypesToListen { get { return cachedTypes;} }

        public void AfterCommit(Type[] changedEntitiesTypes) {
			ClearCache();
		}
	}
}
