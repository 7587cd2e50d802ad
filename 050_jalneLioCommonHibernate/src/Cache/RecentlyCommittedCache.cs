/*
 * Remembers the ids of committed entities of type T in a memory cache, so WasRecentlyCommitted
 * tells whether an id was committed while its entry is still held under the builder's policy. Each
 * value is only the DBNull.Value marker; presence is all that matters. Subclasses can also record
 * ids directly through Add.
 */
namespace jalneLio.Common.Hibernate.Cache
{
    using System;
    using System.Collections.Generic;

    using Common.Cache;

    using Notify;

    public interface IRecentlyCommittedCache
    {
        bool WasRecentlyCommitted(Guid id);
        Type TypeToListen { get; }
    }

    public abstract class RecentlyCommittedCache<T> : IEntityByIdCommittedListener, IRecentlyCommittedCache where T : class
    {
        /// <summary>
        /// Every closed type of this class passes the same cache name.
        /// </summary>
        private readonly MemoryCacheWrapper<DBNull> cache;

        protected RecentlyCommittedCache(ICacheItemPolicyBuilder policyBuilder, int cacheMemoryLimitMb)
        {
            this.cache = new MemoryCacheWrapper<DBNull>("RecentlyCommittedCache", policyBuilder, cacheMemoryLimitMb);
        }

        public Type TypeToListen
        {
            get { return typeof(T); }
        }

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
