/*
 * Reloads the cache for a single company: the base key scope runs its query narrowed by the
 * company-id filter below.
 */
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.DAL;
using NHibernate;
using System;

namespace jalneLio.Domain.DALV2
{
    public class CacheWriteLockScopeByCompanyId<TBase, TCached> : CacheWriteLockScopeByKey<TBase, TCached, short>
        where TBase : class, IEntity, ICompanyIdLinkedEntity
        where TCached : CachedEntity<TBase>, ICompanyIdLinkedEntity
    {
        public CacheWriteLockScopeByCompanyId(short key, IDisposable lockHandle,
            bool logLockTime = false,
            long startAtTicks = 0) : base(key, lockHandle, logLockTime, startAtTicks)
        {
        }

        /// <summary>
        /// Applies FilterByLinkedCompanyId with the scope's key, so only rows linked to that
        /// company are fetched.
        /// </summary>
        protected override Func<IQueryOver<TBase, TBase>, short, IQueryOver<TBase, TBase>> FilterByKey =>
            (query, companyId) => query.FilterByLinkedCompanyId(companyId);
    }
}
