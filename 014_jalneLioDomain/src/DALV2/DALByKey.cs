/*
 * Keeps a separate DAL cache per key, created on first use, and forwards each read to the cache
 * for that key. All per-key caches share one by-key consistency manager, each seeing it through a
 * proxy bound to its own key. The indexer chooses between the per-key cache and a
 * subclass-supplied GlobalCache according to a runtime setting. The other readers always use the
 * per-key cache.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;
using jalneLio.Domain.DAL;
using NHibernate;

namespace jalneLio.Domain.DALV2
{
    public abstract class DALByKey<T, TBase, TKey, TDAL> where T : CachedEntity<TBase>
                                                         where TBase : class, IEntity
                                                         where TDAL : DAL<T, TBase>
    {
        private readonly ILog log;

        private readonly ISessionManager sessionManager;
        private readonly IReadonlyRepository<TBase> baseRepository;
        private readonly string typeName = typeof(T).Name;
        /// <summary>
        /// Holds only keys that have already been used, so ResetAll and GetCountUnsafe see just
        /// those caches.
        /// </summary>
        private readonly ConcurrentDictionary<TKey, TDAL> cachesByKey     = new ConcurrentDictionary<TKey, TDAL>();
        private readonly ICacheByKeyConsistencyManager<TBase, T, TKey> consistencyManager;
        private readonly Func<ISessionManager, ICacheConsistencyManager<TBase, T>, TDAL> createCacheFunc;

        protected DALByKey(ISessionManager sessionManager,
                           IReadonlyRepository<TBase> baseRepository,
                           ICacheByKeyConsistencyManager<TBase, T, TKey> consistencyManager,
                           Func<ISessionManager, ICacheConsistencyManager<TBase, T>, TDAL> createCacheFunc)
        {
            this.sessionManager = sessionManager;
            this.baseRepository = baseRepository;
            this.consistencyManager = consistencyManager;
            this.createCacheFunc = createCacheFunc;
            log = DaldeZaLogManager.GetLogger(GetType(), "DALsCache");
        }

        protected abstract TDAL GlobalCache { get; }

        public T TryGetById(TKey key, Guid id) => GetCache(key).TryGetById(id);

        public Task<T> TryGetByIdAsync(TKey key, Guid id) => GetCache(key).TryGetByIdAsync(id);

        public T GetById(TKey key, Guid id) => GetCache(key).GetById(id);

        /// <summary>
        /// Both overloads bypass every cache and load the entity through the repository in the
        /// caller's session.
        /// </summary>
        public TBase GetEntity(ISession session, Guid id)     => baseRepository.GetById(session, id);
        public TBase GetEntity(ISession session, T   e) => baseRepository.GetById(session, e.Id);

        public HashSet<T> GetByIds(TKey key, HashSet<Guid> ids) => GetCache(key).GetByIds(ids);

        public IReadOnlyDictionary<Guid, T> GetAll(TKey key) => GetCache(key).GetAll();

        public Task<IReadOnlyDictionary<Guid, T>> GetAllAsync(TKey key) => GetCache(key).GetAllAsync();

        public List<T> GetAllValues(TKey key) => GetCache(key).GetAllValues();

        public Dictionary<Guid, T> GetByIdsSet(TKey key, ISet<Guid> ids) => GetCache(key).GetByIdsSet(ids);

        public IList<Guid> GetAllIds(TKey key) => GetCache(key).GetAllIds();

        public void Reset(TKey key)
        {
            log.Debug($"{typeName} DAL: Reset called for key {key}");
            // GetCache creates the key's cache first if none exists yet, so Reset on a new key
            // builds a cache and then resets it.
            GetCache(key).Reset();
            log.Debug($"{typeName} DAL: Reset for key {key} finished");
        }

        public void ResetAll()
        {
            log.Debug($"{typeName} DAL: Reset called for all keys");
            // Only caches already created are reset. The shared consistency manager is then reset
            // once, after all of them.
            foreach (var cache in cachesByKey.Values) cache.Reset();
            consistencyManager.ResetAll();
            log.Debug($"{typeName} DAL: Reset for all keys finished");
        }

        /// <summary>
        /// With the setting off, every key maps to the same GlobalCache, so this[a] and this[b]
        /// return one object.
        /// </summary>
        public TDAL this[TKey key] => RuntimeSettings.Instance.UseMarketingCampaignByCompanyCaches
                                          ? GetCache(key)
                                          : GlobalCache;

        /// <summary>
        /// Sums only the created caches and gives zero when no key has been used.
        /// </summary>
        public int GetCountUnsafe() => cachesByKey.Sum(cache => cache.Value.GetCountUnsafe());

        public bool RefreshValue(TKey key, Guid id)
        {
            consistencyManager.RefreshValue(key, id);
            // Always returns true, whatever the consistency manager did with the id.
            return true;
        }

        /// <summary>
        /// Under a race on the same missing key, GetOrAdd can run CreateNewCache more than once.
        /// Only one result is stored and returned to every caller; the extra cache is dropped.
        /// </summary>
        private TDAL GetCache(TKey key) => cachesByKey.GetOrAdd(key, _ => CreateNewCache(key));

        private TDAL CreateNewCache(TKey key)
            => createCacheFunc(sessionManager,
                               new ConsistencyByKeyProxyManager<TBase, T, TKey>(key, consistencyManager));
    }
}
