using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using Brarovo.Framework.Common;

namespace jalneLio.Domain.DALV2
{
    /// <summary>
    /// Represents a base for DALs of logically deletable entities linked to a company.
    /// </summary>
    /// <typeparam name="T">A DAL target type.</typeparam>
    /// <typeparam name="TBase">A DAL base type.</typeparam>
    public abstract class CompanyLinkedDeletableDAL<T, TBase> : CompanyLinkedDAL<T, TBase>
        where T : CachedEntity<TBase>, ICompanyIdLinkedEntity, ILogicallyDeletableReadonly
        where TBase : class, IEntity, ILogicallyDeletableReadonly
    {
        protected CompanyLinkedDeletableDAL(
            ISessionManager sessionManager, 
            IReadonlyRepository<TBase> baseRepository, 
            ICacheConsistencyManager<TBase, T> consistencyManager) : base(sessionManager, baseRepository, consistencyManager)
        {
        }

        /// <summary>
        /// Gets entities by the specified company id.
        /// </summary>
        /// <param name="companyId">The id of the desired organization</param>
        /// <param name="getDeleted">If it's true - results will include deleted entities.</param>
        /// <returns>Entities set.</returns>
        public ISet<T> GetByCompanyId(short companyId, bool getDeleted)
        {
            using (EnterReadMode())
            {
                // The lock is held only while the set is built; the lazy query from
                // GetEnumerableByCompanyId must be materialized inside this scope, not by the
                // caller.
                return GetEnumerableByCompanyId(companyId, getDeleted).ToHashSetOrEmpty();
            }
        }
        
        /// <summary>
        /// Gets entities by the specified company id.
        /// </summary>
        /// <param name="companyId">The id of the desired organization</param>
        /// <param name="getDeleted">If it's true - results will include deleted entities.</param>
        /// <returns>Entities set.</returns>
        public async System.Threading.Tasks.Task<ISet<T>> GetByCompanyIdAsync(short companyId, bool getDeleted)
        {
            using (await EnterReadModeAsync())
            {
                // The enumerable is materialized before the read lock is released, so the returned
                // set never touches the cache unlocked.
                return GetEnumerableByCompanyId(companyId, getDeleted).ToHashSetOrEmpty();
            }
        }

        /// <summary>
        /// Gets entities by the specified company id.
        /// </summary>
        /// <param name="companyId">The id of the desired organization</param>
        /// <param name="getDeleted">If it's true - results will include deleted entities.</param>
        /// <returns>Entities array.</returns>
        public T[] GetByCompanyIdAsArray(short companyId, bool getDeleted)
        {
            using (EnterReadMode())
            {
                return GetEnumerableByCompanyId(companyId, getDeleted).ToArray();
            }
        }
        /// <summary>
        /// Получить все элементы в виде словаря по идентификатору id.
        /// </summary>
        /// <param name="companyId">The id of the desired organization</param>
        /// <param name="getDeleted">If it's true - results will include deleted entities.</param>
        /// <returns></returns>
        public Dictionary<Guid, T> GetByCompanyIdAsDictionary(short companyId, bool getDeleted)
        {
            using (EnterReadMode())
            {
                // ToDictionary throws on a duplicate id, so the per-company id collection must not
                // repeat an id.
                return GetEnumerableByCompanyId(companyId, getDeleted).ToDictionary(entity => entity.Id);
            }
        }
        /// <summary>
        /// Проверяет, есть ли в кэше DAL хотя бы одна запись с указанным id компании.
        /// </summary>
        /// <param name="companyId">Коммпания по которой осуществить проверку</param>
        /// <param name="getDeleted">If it's true - deleted entities are taken into account.</param>
        /// <returns></returns>
        public bool ExistsByCompanyId(short companyId, bool getDeleted)
        {
            using (EnterReadMode())
            {
                // With deleted entities counted, any id in the company's collection counts, so
                // Any() stops at the first one.
                if (getDeleted)
                {
                    return GetEnumerableByCompanyId(companyId, true).Any();
                }

                // Without deleted entities, only entities that are not logically deleted count, so a
                // company whose entities are all logically deleted reports false here.
                return GetEnumerableByCompanyId(companyId, false).Any();
            }
        }

        /// <summary>
        /// Returns a lazy sequence over the cache; callers must enumerate it under a read lock. An
        /// unknown company gives an empty sequence, never null.
        /// </summary>
        protected IEnumerable<T> GetEnumerableByCompanyId(short companyId, bool getDeleted)
        {
            if (!EntitiesByCompanyId.TryGetValue(companyId, out var entitiesIds))
            {
                return Array.Empty<T>();
            }

            // Cache[id] throws if an id in the per-company index has no cache entry, so the index
            // and the cache must be updated together.
            var entities = entitiesIds.Select(id => Cache[id]);
            if (!getDeleted)
            {
                entities = entities.Where(e => !e.IsDeleted);
            }

            return entities;
        }
    }
}
