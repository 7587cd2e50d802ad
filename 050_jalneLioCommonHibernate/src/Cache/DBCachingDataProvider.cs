/*
 * Puts a memory cache in front of database lookups for values of type TValue. A cache miss calls
 * the caller's loader delegate with the session, stores any non-null result under the key's string
 * form and counts the load, logging the running total at every 100th. Get wraps TryGet and throws
 * when nothing is found. As a commit listener for TValue, any commit empties the whole cache, so
 * later reads go back to the database.
 */
namespace jalneLio.Common.Hibernate.Cache
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading;

    using Common.Cache;
    using Common.Logging;

    using Exceptions;

    using Notify;

    using NHibernate;

    /// <summary>
    /// Loads one value for a key; a null result means not found, and nothing is cached for it.
    /// </summary>
    public delegate TValue GetByKeyFromDb<in TKey, out TValue>(ISession session, TKey key);

    public class DBCachingDataProvider<TKey, TValue> : IEntityOfTypeCommitedListener
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(DBCachingDataProvider<TKey, TValue>));

        /// <summary>
        /// Entries are keyed by key.ToString(), so two keys with the same string form share one
        /// entry; the cache is named after the runtime type, so each subclass passes its own name.
        /// </summary>
        protected readonly MemoryCacheWrapper<TValue> Cache;

        /// <summary>
        /// Format string whose {0} is filled with the key when Get finds nothing.
        /// </summary>
        private readonly string keyNotFoundMessage;

        /// <summary>
        /// One-element array holding TValue, handed out through TypesToListen.
        /// </summary>
        private readonly System.Type[] cachedTypes;

        /// <summary>
        /// Counts loader calls only, not cache hits; a whole TryGetValues batch counts as one.
        /// </summary>
        private int totalCounter;

        public DBCachingDataProvider(ICacheItemPolicyBuilder policyBuilder, int cacheMemoryLimitMb)
        {
            this.Cache = new MemoryCacheWrapper<TValue>(this.GetType().Name, policyBuilder, cacheMemoryLimitMb);
            this.keyNotFoundMessage = "Can't get value by key={0} from " + this.GetType().Name;
            this.cachedTypes = new[] { typeof(TValue) };
        }

        /// <summary>
        /// A null key throws; a key whose string form is blank returns the default value without
        /// touching the cache or the loader.
        /// </summary>
        public TValue TryGet(ISession session, TKey key, GetByKeyFromDb<TKey, TValue> getByKeyFromDB)
        {
            if (key == null)
            {
                throw new ArgumentException("key");
            }

            var stringKey = key.ToString();
            if (string.IsNullOrWhiteSpace(stringKey))
            {
                return default(TValue);
            }

            var valueFromCache = this.Cache.Get(stringKey);
            if (valueFromCache != null)
            {
                return valueFromCache;
            }

            var itemFromDb = getByKeyFromDB(session, key);

            // The counter is read again after the atomic increment, so the log fires at totals
            // such as 100 and 200.
            Interlocked.Increment(ref totalCounter);
            if (totalCounter > 0 && totalCounter % 100 == 0)
            {
                Log.InfoFormat("{0}: Total number of queries {1}.", GetType(), totalCounter);
            }

            // Null results are not cached, so a missing key reaches the loader on every call.
            if (itemFromDb != null)
            {
                this.Cache.Add(stringKey, itemFromDb);
                return itemFromDb;
            }

            return default(TValue);
        }

        /// <summary>
        /// Keys whose string forms repeat make ToDictionary throw. If the cache holds every key,
        /// the loader is skipped. Otherwise only the missing keys are loaded, in one call. Example:
        /// keys 1, 2, 3 with 1 cached sends [2, 3]; if only 2 comes back, the result holds 1 and 2
        /// and omits 3.
        /// </summary>
        public IDictionary<TKey, TValue> TryGetValues(ISession session, IEnumerable<TKey> keys, GetByKeysFromDb<TKey, TValue> getByKeysFromDB)
        {
            if (!keys.Any())
            {
                return new Dictionary<TKey, TValue>();
            }

            var stringKeys = keys.ToDictionary(key => key.ToString(), key =>  key);
            // A null answer from the cache is treated as no hits.
            IDictionary<string, object> itemsFromCache = this.Cache.GetValues(stringKeys.Keys) ?? new Dictionary<string, object>();

            if (itemsFromCache.Count() == stringKeys.Count)
            {
                return itemsFromCache.ToDictionary(item => stringKeys[item.Key], item => (TValue)item.Value);
            }

            var notCachedKeysToLoad = stringKeys
                .Where(kv => !itemsFromCache.ContainsKey(kv.Key))
                .Select(kv => kv.Value)
                .ToList();

            IDictionary<TKey, TValue> itemsFromDb = getByKeysFromDB(session, notCachedKeysToLoad);

            Interlocked.Increment(ref totalCounter);
            if (totalCounter > 0 && totalCounter % 100 == 0)
            {
                Log.InfoFormat("{0}: Total number of queries {1}.", GetType(), totalCounter);
            }

            // Loaded values go into the cache and into the result map; every key the loader
            // returns must be one of the requested keys, since the last line maps each string back
            // through stringKeys.
            foreach (var itemFromDb in itemsFromDb)
            {
                Cache.Add(itemFromDb.Key.ToString(), itemFromDb.Value);
                itemsFromCache.Add(itemFromDb.Key.ToString(), itemFromDb.Value);
            }

            return itemsFromCache.ToDictionary(item => stringKeys[item.Key], item => (TValue)item.Value);
        }

        /// <summary>
        /// A null result, including one from a blank-string key, becomes a DataAccessException
        /// naming the key.
        /// </summary>
        public TValue Get(ISession session, TKey key, GetByKeyFromDb<TKey, TValue> getByKeyFromDB)
        {
            var itemFromDb = this.TryGet(session, key, getByKeyFromDB);
            if (itemFromDb == null)
            {
                throw new DataAccessException(string.Format(this.keyNotFoundMessage, key));
            }

            return itemFromDb;
        }

        /// <summary>
        /// Removes the single entry stored under the key's string form.
        /// </summary>
        public void InvalidateCache(TKey key)
        {
            this.Cache.Remove(key.ToString());
        }

        public void ClearCache()
        {
            Cache.Clear();
        }

        public System.Type[] TypesToListen
        {
            get { return cachedTypes; }
        }

        [SuppressMessage("Microsoft.MSInternal", "CA908:AvoidTypesThatRequireJitCompilationInPrecompiledAssemblies", Justification = "Linq to objects.")]
        public void AfterCommit(System.Type[] changedEntitiesTypes)
        {
            ClearCache();
        }
    }
}
