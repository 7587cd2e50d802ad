/*
 * Narrows the id-based write lock scope to a single key, with a short company id as the concrete
 * case. The generic key class only stores the key. The company subclass uses that key to filter
 * the changed-id query so only rows linked to that company are loaded. Changed ids that fall
 * outside the company come back as null entries.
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
    public class IdBasedCacheWriteLockScopeByCompanyId<TBase, TCached>
        : IdBasedCacheWriteLockScopeByKey<TBase, TCached, short>
        where TBase : class, IEntity, ICompanyIdLinkedEntity
        where TCached : CachedEntity<TBase>, ICompanyIdLinkedEntity
    {
        public IdBasedCacheWriteLockScopeByCompanyId(
            short companyId,
            IDisposable lockHandle, Func<ICollection<Guid>> changedEntitiesIdsProvider,
            bool logLockTime, long startAtTicks)
            : base(companyId, lockHandle, changedEntitiesIdsProvider, logLockTime, startAtTicks)
        {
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
                    query => DALs.ApplyCachedEntityJoins(query.FilterByLinkedCompanyId(Key)))
                .ToDictionary(e => e.Id);

            // This pads the result the same way the base class does: every changed id gets a key,
            // with null where nothing was loaded.
            foreach (var id in ChangedEntitiesIds.Where(i => !entities.ContainsKey(i)))
            {
                entities.Add(id, default);
            }

            return (entities, firstCacheValue: false);
        }
    }

    public abstract class IdBasedCacheWriteLockScopeByKey<TBase, TCached, TKey>
        : IdBasedCacheWriteLockScope<TBase, TCached>
        where TBase : class, IEntity
        where TCached : CachedEntity<TBase>
    {
        /// <summary>
        /// Set once in the constructor and never changed, so the scope stays bound to one key for
        /// its whole life.
        /// </summary>
        public TKey Key { get; }

        protected IdBasedCacheWriteLockScopeByKey(TKey key, 
            IDisposable lockHandle, Func<ICollection<Guid>> changedEntitiesIdsProvider,
            bool logLockTime, long startAtTicks)
            : base(lockHandle, changedEntitiesIdsProvider, logLockTime, startAtTicks)
        {
            Key = key;
        }
    }
}
