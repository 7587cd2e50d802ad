/*
 * Holds an in-memory copy of one entity type, keyed by Guid and loaded from a read-only repository
 * under locks from a cache consistency manager. Every cached read goes through EnterReadMode or
 * EnterReadModeAsync, which check whether an update is required. If one is, UpdateCache pulls the
 * changed entities inside a transaction, applies them and calls Reindex so that subclasses can
 * rebuild derived indexes. It then verifies the cache the first time and notifies registered
 * change listeners once the write lock is released. A failed update resets the consistency manager
 * and rethrows the error to the reader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Framework.Common;
using daldeZa.Common;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.Exceptions;
using jalneLio.Common.Logging;
using NHibernate;

namespace jalneLio.Domain.DALV2
{
    /// <summary>
    /// T is the cached form and TBase the persisted entity. Subclasses add their own indexes by
    /// overriding ReindexCustom.
    /// </summary>
    public abstract class DAL<T, TBase> where T : CachedEntity<TBase>
        where TBase : class, IEntity
    {
        private readonly ILog log;
        private readonly ISessionManager sessionManager;
        private readonly IReadonlyRepository<TBase> baseRepository;
        /// <summary>
        /// Supplies the read, upgradable and write locks, the update-required flag, the cache id
        /// and the verification state that every cache access depends on.
        /// </summary>
        protected readonly ICacheConsistencyManager<TBase, T> ConsistencyManager;

        protected IReadOnlyDictionary<Guid, T> Cache => updatableCache;
        public Guid CacheId => ConsistencyManager.CacheId;

        /// <summary>
        /// Changed only by UpdateCache, Reset and RemoveByIds. Subclasses read it through Cache.
        /// </summary>
        private readonly Dictionary<Guid, T> updatableCache = new Dictionary<Guid, T>();

        /// <summary>
        /// Holds a bracketed label for log lines, for example "[K]" for key K. When the manager has
        /// no key it is null and adds nothing to the log text.
        /// </summary>
        private readonly string cacheKey;

        private readonly string typeName = typeof(T).Name;

        /// <summary>
        /// Maps an entity id to a handler. It is created lazily by SetListener and consulted only
        /// during UpdateCache.
        /// </summary>
        private Dictionary<Guid, Action<object, object>> valueChangedListeners;

        protected DAL(ISessionManager sessionManager, IReadonlyRepository<TBase> baseRepository, ICacheConsistencyManager<TBase, T> consistencyManager)
        {
            this.sessionManager = sessionManager;
            this.baseRepository = baseRepository;
            ConsistencyManager = consistencyManager;
            log = DaldeZaLogManager.GetLogger(GetType(), "DALsCache");
            cacheKey = consistencyManager.CacheKey == null ? null : $"[{consistencyManager.CacheKey}]";
        }

        public T TryGetById(Guid id)
        {
            using (EnterReadMode())
                return Cache.GetOrDefault(id);
        }

        /// <summary>
        /// Throws DataAccessException through ValidateEntityFound when the id is not cached. The
        /// message is formatted with the type and the id, and no front message is given.
        /// </summary>
        public T GetById(Guid id)
        {
            using (EnterReadMode())
                return ValidateEntityFound(Cache.GetOrDefault(id), "{0} with id {1} not found", null, typeof(T), id);
        }

        public async Task<T> TryGetByIdAsync(Guid id)
        {
            using (await EnterReadModeAsync())
                return Cache.GetOrDefault(id);
        }

        public async Task<T> GetByIdAsync(Guid id)
        {
            using (await EnterReadModeAsync())
                return ValidateEntityFound(Cache.GetOrDefault(id), "{0} with id {1} not found", null, typeof(T), id);
        }

        /// <summary>
        /// A null or empty collection returns a new empty list without locking. An ICollection lets
        /// the result be presized. Unknown ids and entities rejected by the condition are skipped,
        /// and the order follows the ids, so a repeated id yields the entity more than once.
        /// </summary>
        public List<T> GetByIds(IEnumerable<Guid> ids, Func<T, bool> condition = null)
        {
            if (ids == null)
                return new List<T>();

            List<T> result;
            var collection = (ids as ICollection<Guid>);
            if (collection != null)
            {
                if (collection.Count == 0)
                    return new List<T>();

                result = new List<T>(collection.Count);
            }
            else
            {
                result = new List<T>();
            }

            using (EnterReadMode())
            {
                foreach (var id in ids)
                {
                    var entity = Cache.GetOrDefault(id);
                    if (entity != null && (condition == null || condition(entity)))
                        result.Add(entity);
                }
            }

            return result;
        }

        public TBase GetEntity(ISession session, Guid id) => baseRepository.GetById(session, id);
        /// <summary>
        /// Reads straight from the repository in its own transaction and does not use the cache.
        /// </summary>
        public TBase TryGetEntity(Guid id) => sessionManager.CallInNewTransaction(session => baseRepository.TryGetById(session, id));

        public TBase GetEntity(ISession session, T e) => baseRepository.GetById(session, e.Id);

        public async Task<HashSet<T>> GetByIdsAsync(HashSet<Guid> ids, Func<T, bool> filter = null)
        {
            using (await EnterReadModeAsync())
            {
                return SelectByIds(ids, filter);
            }
        }

        public HashSet<T> GetByIds(HashSet<Guid> ids, Func<T, bool> filter = null)
        {
            using (EnterReadMode())
            {
                return SelectByIds(ids, filter);
            }
        }

        /// <summary>
        /// Picks the cheaper direction. With 1000 ids and 50 cached entities it scans the 50
        /// entities and tests set membership. Otherwise it looks up each id in the cache. The
        /// caller must already hold the read lock.
        /// </summary>
        private HashSet<T> SelectByIds(HashSet<Guid> ids, Func<T, bool> filter)
        {
            HashSet<T> result;
            if (ids.Count > Cache.Count)
            {
                result = new HashSet<T>();
                foreach (var item in Cache.Values.Where(e => ids.Contains(e.Id) && (filter == null || filter(e))))
                {
                    result.Add(item);
                }
                return result;
            }

            result = new HashSet<T>();
            foreach (var item in ids.Select(id => Cache.GetOrDefault(id)).Where(item => item != null && (filter == null || filter(item))))
            {
                result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Copies the entries so the caller gets a snapshot that later cache updates do not change.
        /// </summary>
        public IReadOnlyDictionary<Guid, T> GetAll()
        {
            using (EnterReadMode())
                return Cache.ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        public async Task<IReadOnlyDictionary<Guid, T>> GetAllAsync()
        {
            using (await EnterReadModeAsync())
                return Cache.ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        public IReadOnlyDictionary<Guid, T> GetAll(Func<T, bool> filter)
        {
            using (EnterReadMode())
                return Cache.Where(pair => filter(pair.Value)).ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        public List<T> GetAllValues()
        {
            using (EnterReadMode())
                return Cache.Values.ToList();
        }

        public async Task<List<T>> GetAllValuesAsync()
        {
            using (await EnterReadModeAsync())
                return Cache.Values.ToList();
        }

        public List<T> GetAllValues(Func<T, bool> filter)
        {
            using (EnterReadMode())
                return Cache.Values.Where(filter).ToList();
        }

        public List<TResult> GetAllValues<TResult>(Func<T, bool> filter, Func<T, TResult> selector)
        {
            using (EnterReadMode())
                return Cache.Values.Where(filter).Select(selector).ToList();
        }

        public TResult GetAllValues<TItem, TResult>(Func<T, bool> filter, Func<T, TItem> selector, Func<IEnumerable<TItem>, TResult> toResult)
        {
            using (EnterReadMode())
                return toResult(Cache.Values.Where(filter).Select(selector));
        }

        /// <summary>
        /// Uses the same scan-or-lookup choice as SelectByIds. Keys cannot collide because the ids
        /// come from a set.
        /// </summary>
        public Dictionary<Guid, T> GetByIdsSet(ISet<Guid> ids, Func<T, bool> filter = null)
        {
            using (EnterReadMode())
            {
                if (ids.Count > Cache.Count)
                    return Cache.Values.Where(e => ids.Contains(e.Id) && (filter == null || filter(e))).ToDictionary(e => e.Id, e => e);

                return ids.Select(id => Cache.GetOrDefault(id))
                    .Where(item => item != null && (filter == null || filter(item)))
                    .ToDictionary(item => item.Id);
            }
        }

        public IList<Guid> GetAllIds()
        {
            using (EnterReadMode())
                return Cache.Keys.ToList();
        }

        /// <summary>
        /// Clears the entries and resets the consistency manager together under one write lock, so
        /// no reader sees one without the other.
        /// </summary>
        public void Reset()
        {
            log.Debug(typeName + " DAL" + cacheKey + ": Reset called");
            using (ConsistencyManager.GetWriteLock(true))
            {
                updatableCache.Clear();
                ConsistencyManager.Reset();
            }
            log.Debug(typeName + " DAL" + cacheKey + ": Reset finished");
        }

        /// <summary>
        /// Reads the count without a lock and without checking whether an update is pending, so it
        /// can be stale.
        /// </summary>
        public int GetCountUnsafe()
        {
            return updatableCache.Count;
        }

        internal void RefreshValue(Guid key)
        {
            ConsistencyManager.RefreshValue(key);
        }

        public bool ContainsKey(Guid key)
        {
            using (EnterReadMode())
                return Cache.ContainsKey(key);
        }

        /// <summary>
        /// An empty read scope is enough, because entering read mode runs any pending update.
        /// </summary>
        public void EnsureCacheLoaded()
        {
            using (EnterReadMode())
            { }
        }

        /// <summary>
        /// On the fast path the read lock is returned while it is still held. Otherwise the read
        /// lock is released and an upgradable lock is taken. The flag is checked again because
        /// another thread may have finished the update in between. A read lock is acquired before
        /// the upgradable scope closes, so the caller always receives a held lock and must dispose
        /// it.
        /// </summary>
        protected IDisposable EnterReadMode()
        {
            var readLock = ConsistencyManager.GetReadLock();
            if (!ConsistencyManager.UpdateRequired)
                return readLock;

            readLock.Dispose();
            log.Debug(typeName + " DAL" + cacheKey + ": Update required, getting upgradableReadLock");
            using (ConsistencyManager.GetUpgradableReadLock())
            {
                if (ConsistencyManager.UpdateRequired)
                    UpdateCache();

                return ConsistencyManager.GetReadLock();
            }
        }

        protected Task<IDisposable> EnterReadModeAsync()
        {
            return CompleteReadModeAsync(ConsistencyManager.GetReadLockAsync());
        }

        /// <summary>
        /// Only the lock waits are asynchronous. UpdateCache and the final GetReadLock run
        /// synchronously.
        /// </summary>
        private async Task<IDisposable> CompleteReadModeAsync(Task<CacheReadLockScope> readLockAcquisition)
        {
            var readLock = await readLockAcquisition;
            if (!ConsistencyManager.UpdateRequired)
                return readLock;

            readLock.Dispose();
            log.Debug(typeName + " DAL" + cacheKey + ": Update required, getting upgradableReadLock asynchronously");
            using (await ConsistencyManager.GetUpgradableReadLockAsync())
            {
                if (ConsistencyManager.UpdateRequired)
                    UpdateCache();

                return ConsistencyManager.GetReadLock();
            }
        }

        /// <summary>
        /// Handlers are gathered while the write lock is held and called only after it is released,
        /// so a handler can read this cache without blocking on the lock.
        /// </summary>
        private void UpdateCache()
        {
            log.Debug(typeName + " DAL" + cacheKey + ": Update required, getting writeLock");
            List<(object oldValue, object value, Action<object, object> handler)> changesDataAndHandlers = null;
            using (var updateScope = ConsistencyManager.GetWriteLock(false))
            {
                // A non-null value from the update scope decides the matter. Otherwise the
                // manager's current flag does.
                if (updateScope.UpdateRequired ?? ConsistencyManager.UpdateRequired)
                {
                    try
                    {
                        log.Debug($"{typeName} DAL{cacheKey}: Update, getting entities, current amount: {updatableCache.Count} entities");
                        // When the manager reports a reset, the old entries are discarded before
                        // the changed ones are applied.
                        var (updatedEntities, cacheWasReset) = sessionManager.CallInNewTransactionWithoutCommit(session => updateScope.GetUpdatedEntities(baseRepository, session));
                        log.Debug($"{typeName} DAL{cacheKey}: Update, {updatedEntities.Count} entries, filling cache");
                        if (cacheWasReset)
                            updatableCache.Clear();
                        foreach (var entity in updatedEntities)
                        {
                            var key = entity.Key;
                            // A handler is queued only if the key already has a cached value. A
                            // newly added id notifies no one, and a removal notifies with a null
                            // new value.
                            if (valueChangedListeners != null && valueChangedListeners.TryGetValue(key, out var handler) && updatableCache.TryGetValue(key, out var oldValue))
                            {
                                if (changesDataAndHandlers == null)
                                    changesDataAndHandlers = new List<(object, object, Action<object, object>)>();
                                changesDataAndHandlers.Add((oldValue, entity.Value, handler));
                            }
                            // A null value in the update means the entity was deleted, so its key
                            // is removed.
                            if (entity.Value != null)
                                updatableCache[key] = entity.Value;
                            else
                                updatableCache.Remove(key);
                        }
                        log.Debug($"{typeName} DAL{cacheKey}: Update, {updatableCache.Count} total entries, reindex");
                        Reindex();
                        if (!ConsistencyManager.IsVerified)
                            Verify();
                    }
                    catch (Exception e)
                    {
                        log.Warn(typeName + " DAL" + cacheKey + ": Update failed", e);
                        ConsistencyManager.Reset();
                        throw;
                    }
                }
            }
            log.Debug(typeName + " DAL" + cacheKey + ": Update finished");
            if (changesDataAndHandlers != null)
                SafeNotifyValuesChanged(changesDataAndHandlers);
        }

        /// <summary>
        /// Runs the first time an update completes while the manager is not verified, comparing the
        /// cache size against the database. On a mismatch it logs the counts and throws, which
        /// sends UpdateCache through its reset path.
        /// </summary>
        private void Verify()
        {
            var cacheSize = updatableCache.Count;
            log.Debug($"{typeName} DAL{cacheKey}: not yet verified. Current cache size: {cacheSize}");
            var verificationResult = sessionManager.CallInNewTransactionWithoutCommit(session => ConsistencyManager.Verify(session, cacheSize));
            if (verificationResult.IsVerified)
            {
                log.Debug(typeName + " DAL" + cacheKey + ": verified.");
            }
            else
            {
                var message = typeName + " DAL" + cacheKey + ": verification failed. " +
                              $"DbCount: {verificationResult.DbCount}, CacheSize: {cacheSize}, UpdatedCount: {verificationResult.UpdatedEntitiesCount}. " +
                              "Resetting DAL cache.";
                var exception = new Exception(message);
                log.Error(message, exception);
                throw exception;
            }
        }

        /// <summary>
        /// Called under the write lock after each applied update, before verification.
        /// </summary>
        protected virtual void Reindex()
        {
            ReindexCustom();
        }

        protected virtual void ReindexCustom()
        { }

        /// <summary>
        /// Removes entries directly without taking a lock and without reindexing, so the caller
        /// must handle both.
        /// </summary>
        protected void RemoveByIds(IReadOnlyCollection<Guid> ids)
        {
            foreach (var id in ids)
            {
                updatableCache.Remove(id);
            }
        }

        /// <summary>
        /// Both messages are formatted with the same arguments p.
        /// </summary>
        protected T1 ValidateEntityFound<T1>(T1 entity, string errorMessage, string frontMessage, params object[] p)
        {
            if (entity == null)
                throw new DataAccessException(Util.GetMessage(errorMessage, p), Util.GetMessage(frontMessage, p));
            return entity;
        }

        /// <summary>
        /// Each handler runs in its own try block, so one failing handler is logged and does not
        /// stop the rest.
        /// </summary>
        private void SafeNotifyValuesChanged(List<(object oldValue, object value, Action<object, object> handler)> changesDataAndHandlers)
        {
            foreach (var changeData in changesDataAndHandlers)
            {
                try
                {
                    changeData.handler(changeData.oldValue, changeData.value);
                }
                catch (Exception e)
                {
                    log.Error(typeName + " DAL" + cacheKey + ": SafeNotifyValuesChanged call error.", e);
                }
            }
        }

        /// <summary>
        /// Registering again for the same id replaces the earlier handler. Handlers receive the old
        /// cached object and the new one as object.
        /// </summary>
        protected void SetListener(Guid settingId, Action<object, object> changeHandler)
        {
            if (valueChangedListeners == null)
                valueChangedListeners = new Dictionary<Guid, Action<object, object>>();
            valueChangedListeners[settingId] = changeHandler;
        }
    }
}
