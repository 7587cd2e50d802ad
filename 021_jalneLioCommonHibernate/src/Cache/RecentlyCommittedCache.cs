/*
 * Remembers ids of entities of type T created or updated in committed transactions. AfterCommit
 * stores each id as a key with DBNull.Value as the placeholder. WasRecentlyCommitted only checks
 * whether that key is still present, so how long an id counts as recent depends on how long the
 * wrapped cache keeps entries.
 */
namespace jalneLio.Common.Hibernate.Cache
{
    using System;
    using System.Collections.Generic;

    using jalneLio.Common.Cache;
    using jalneLio.Common.Hibernate.Notify;

    /// <summary>
    /// Кэширует самые свежие записанные сущности.
    /// </summary>
    public abstract class RecentlyCommittedCache<T> : IEntityByIdCommittedListener, IRecentlyCommittedCache
        where T : class
    {
        private readonly IMemoryCacheWrapper<DBNull> cache;

        protected RecentlyCommittedCache(IMemoryCacheWrapper<DBNull> cache, int cacheMemoryLimitMb)
        {
            this.cache = cache;
        }

        public Type TypeToListen { get { return typeof (T); } }

        public void AfterCommit(ISet<Guid> changedEntitiesIds)
        {
            foreach (var id in changedEntitiesIds)
            {
                this.Add(id);
            }
        }

        public bool WasRecentlyCommitted(Guid id)
        {
            return this.cache.Get(id.ToString()) != null;
        }

        protected void Add(Guid id)
        {
            this.cache.Add(id.ToString(), DBNull.Value);
        }
    }
}
