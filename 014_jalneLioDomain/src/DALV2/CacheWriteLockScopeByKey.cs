using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.DAL;
using NHibernate;
using NHibernate.Transform;
using System;
using System.Collections.Generic;
using System.Linq;

namespace jalneLio.Domain.DALV2
{
    /// <summary>
    /// Note that you must use the appropriate <code>IDAL</code> instance to enter and exit cache write mode.
    /// Using a mismatching instance might cause unexpected behavior.
    /// </summary>
    public abstract class CacheWriteLockScopeByKey<TBase, TCached, TKey> : CacheWriteLockScope<TBase, TCached>
        where TBase : class, IEntity
        where TCached : CachedEntity<TBase>
    {
        /// <summary>
        /// The value passed to FilterByKey; it is fixed for the lifetime of the scope.
        /// </summary>
        private readonly TKey key;
        /// <summary>
        /// Derived classes supply how the key narrows the base query before joins and projection
        /// are applied.
        /// </summary>
        protected abstract Func<IQueryOver<TBase, TBase>, TKey, IQueryOver<TBase, TBase>> FilterByKey { get; }

        protected CacheWriteLockScopeByKey(TKey key, IDisposable lockHandle,
            bool logLockTime = false,
            long startAtTicks = 0) : base(lockHandle, logLockTime, startAtTicks)
        {
            this.key = key;
        }

        public override (
            IDictionary<Guid, TCached> entities, 
            bool updateIsFull
            ) 
                GetUpdatedEntities(IReadonlyRepository<TBase> repository,
                                   ISession session)
        {
            // The key filter is applied first, so only matching rows are joined, projected and
            // returned.
            var query = FilterByKey(session.QueryOver<TBase>(), key);
            DALs.ApplyCachedEntityJoins<TBase>(query);

            var cachedEntities = query
                .Select(DALs.GetCachedEntityProjection(typeof(TCached)))
                .TransformUsing(Transformers.AliasToBean<TCached>())
                .ReadOnly()
                .List<TCached>();

            // Throws on duplicate ids, so the filtered joins must yield at most one row per
            // entity.
            IDictionary<Guid, TCached> result =
                cachedEntities.ToDictionary(
                    e => e.Id,
                    be => be);

            // Always reported as full for this key, so the key's cache is cleared before the
            // returned entities are applied.
            return (result, true);
        }
    }
}
