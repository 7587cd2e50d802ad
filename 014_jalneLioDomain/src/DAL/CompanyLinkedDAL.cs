/*
 * Adds a company index to a cached DAL: after each base reindex it maps every company id to the
 * ids of its cached entities, then runs ReindexCustom. Public readers take the read lock and
 * resolve ids back to cached entities through one unlocked helper. They materialize the results
 * into new sets, arrays or lists before the lock is released, so callers never hold live views of
 * the index.
 */
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Domain.BO.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Framework.Attributes.JetBrains;
using Brarovo.Framework.Common;

namespace jalneLio.Domain.DALV2
{
    public abstract class CompanyLinkedDAL<T, TBase> : DAL<T, TBase>
        where T : CachedEntity<TBase>, ICompanyIdLinkedEntity
        where TBase : class, IEntity
    {
        /// <summary>
        /// Holds only companies that have at least one cached entity, since it is built by
        /// grouping, so a missing key means none.
        /// </summary>
        protected Dictionary<short, List<Guid>> EntitiesByCompanyId = new Dictionary<short, List<Guid>>();

        protected CompanyLinkedDAL(ISessionManager sessionManager, IReadonlyRepository<TBase> baseRepository, ICacheConsistencyManager<TBase, T> consistencyManager)
            :base(sessionManager, baseRepository, consistencyManager)
        {
        }

        protected override void Reindex()
        {
            base.Reindex();

            // The index is replaced as a whole rather than updated in place. It is built before
            // ReindexCustom, so the custom step can already read it.
            this.EntitiesByCompanyId = this.Cache.Values
                .GroupBy(e => e.CompanyId)
                .ToDictionary(g => g.Key, g => g.Select(e => e.Id).ToList());

            this.ReindexCustom();
        }

        /// <summary>
        /// Creates a new hash set from the given company entities.
        /// </summary>
        [Pure]
        public ISet<T> GetByCompanyId(short companyId)
        {
            // The read lock stays held while the set is built, because GetEnumerableByCompanyId is
            // lazy and reads Cache only on enumeration.
            using (this.EnterReadMode())
            {
                return this.GetEnumerableByCompanyId(companyId).ToHashSetOrEmpty();
            }
        }

        /// <summary>
        /// Creates a new hash set from the given company entities.
        /// </summary>
        [Pure]
        public async System.Threading.Tasks.Task<ISet<T>> GetByCompanyIdAsync(short companyId)
        {
            using (await this.EnterReadModeAsync())
            {
                return this.GetEnumerableByCompanyId(companyId).ToHashSetOrEmpty();
            }
        }

        /// <summary>
        /// Creates a new hash set from the given company entities.
        /// </summary>
        [Pure]
        public ISet<T> GetByCompanyId(short companyId, Func<T, bool> filter)
        {
            using (this.EnterReadMode())
            {
                return this.GetEnumerableByCompanyId(companyId).Where(filter).ToHashSetOrEmpty();
            }
        }

        /// <summary>
        /// Creates a new hash set from the given company entities.
        /// </summary>
        [Pure]
        public async System.Threading.Tasks.Task<ISet<T>> GetByCompanyIdAsync(short companyId, Func<T, bool> filter)
        {
            using (await this.EnterReadModeAsync())
            {
                return this.GetEnumerableByCompanyId(companyId).Where(filter).ToHashSetOrEmpty();
            }
        }

        [Pure]
        public T[] GetByCompanyIdAsArray(short companyId)
        {
            using (this.EnterReadMode())
            {
                return this.GetEnumerableByCompanyId(companyId).ToArray();
            }
        }

        [Pure]
        public T[] GetByCompanyIdAsArray(short companyId, Func<T, bool> filter)
        {
            using (this.EnterReadMode())
            {
                return this.GetEnumerableByCompanyId(companyId).Where(filter).ToArray();
            }
        }

        [Pure]
        protected IEnumerable<T> GetEnumerableByCompanyId(short companyId)
        {
            return EntitiesByCompanyId.TryGetValue(companyId, out List<Guid> ids) ?
                ids.Select(id => this.Cache[id]) :
                Array.Empty<T>();
        }

        public ICollection<Guid> GetIdsByCompanyId(short companyId)
        {
            using (this.EnterReadMode())
            {
                // ToList gives the caller its own list, detached from the index; an unknown
                // company gives a fixed-size empty array.
                return this.EntitiesByCompanyId.TryGetValue(companyId, out List<Guid> ids) ?
                    (ICollection<Guid>)ids.ToList() :
                    Array.Empty<Guid>();
            }
        }

        public Guid[] GetIdsByCompanyIdAsArray(short companyId)
        {
            using (this.EnterReadMode())
            {
                return this.EntitiesByCompanyId.TryGetValue(companyId, out List<Guid> ids) ?
                    ids.ToArray() :
                    Array.Empty<Guid>();
            }
        }

        public bool ExistsByCompanyId(short companyId)
        {
            using (this.EnterReadMode())
            {
                // Key presence is enough here because grouping never stores an empty list.
                return EntitiesByCompanyId.ContainsKey(companyId);
            }
        }

        public int GetCountByCompanyId(short companyId)
        {
            using (this.EnterReadMode())
            {
                // For example, four cached entities with CompanyId 7 give 4 for company 7, and any
                // company absent from the index gives 0.
                return EntitiesByCompanyId.TryGetValue(companyId, out List<Guid> count) ? count.Count : 0;
            }
        }
    }
}
