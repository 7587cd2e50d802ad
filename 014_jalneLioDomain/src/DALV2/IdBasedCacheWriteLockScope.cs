/*
 * Holds a cache write lock together with the ids of entities that changed, and turns those ids
 * into an incremental cache update. The id collection is read once from the provider at
 * construction. UpdateRequired and GetUpdatedEntities both use that same collection, so a scope
 * with no changed ids reports that no update is required.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.DAL;
using NHibernate;

namespace jalneLio.Domain.DALV2
{
    public  class IdBasedCacheWriteLockScope<TBase, TCached>
        : CacheWriteLockScope<TBase, TCached>
        where TBase : class, IEntity
        where TCached : CachedEntity<TBase>
    {
        protected readonly ICollection<Guid> ChangedEntitiesIds;
        
        public override bool? UpdateRequired => ChangedEntitiesIds.Count > 0;
        
        public IdBasedCacheWriteLockScope(
            IDisposable lockHandle, Func<ICollection<Guid>> changedEntitiesIdsProvider,
            bool logLockTime, long startAtTicks)
            : base(lockHandle, logLockTime,  startAtTicks)
        {
            // The provider is invoked once, here; a null result throws, so ChangedEntitiesIds is
            // never null afterwards.
            ChangedEntitiesIds = changedEntitiesIdsProvider.Invoke()
                                 ?? throw new InvalidOperationException(nameof(changedEntitiesIdsProvider));
        }

        public override (IDictionary<Guid, TCached> entities, bool updateIsFull) GetUpdatedEntities(
            IReadonlyRepository<TBase> repository, ISession session)
        {
            var entities = repository
                .GetByIds<TCached>(
                    session,
                    ChangedEntitiesIds,
                    includeDeleted: true,
                    DALs.GetCachedEntityProjection(typeof(TCached)),
                    DALs.ApplyCachedEntityJoins)
                .ToDictionary(e => e.Id);

            // Ids the query did not return are added with a null value, so the result has a key
            // for every changed id. For example, ids {A, B} with only A loaded yield {A: entity,
            // B: null}.
            foreach (var id in ChangedEntitiesIds.Where(i => !entities.ContainsKey(i)))
            {
                entities.Add(id, default);
            }

            // The second tuple element is false here because the result covers only the changed
            // ids, not a full reload.
            return (entities, firstCacheValue: false);
        }
    }
}
