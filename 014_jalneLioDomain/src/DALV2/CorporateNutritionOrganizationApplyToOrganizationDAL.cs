using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.DAL;
using Brarovo.Framework.Common;

namespace jalneLio.Domain.DALV2
{
    /// <summary>
    /// DAL для кэширования справочника <see cref="CorporateNutritionOrganizationApplyToOrganization"/>
    /// </summary>
    public class CorporateNutritionOrganizationApplyToOrganizationDAL :
        DAL<CachedCorporateNutritionOrganizationApplyToOrganization, BO.CorporateNutritionOrganizationApplyToOrganization>
    {
        /// <summary>Индекс данных по идентификатору корпоративной программы
        /// </summary>
        private Dictionary<Guid, List<Guid>> CorporateNutritionOrganizationIdIndex = new Dictionary<Guid, List<Guid>>();

        /// <summary>Индекс данных по идентификатору организации
        /// </summary>
        private Dictionary<Guid, List<Guid>> OrganizationIdIndex = new Dictionary<Guid, List<Guid>>();

        /// <summary>Создает экземпляр <see cref="CorporateNutritionOrganizationApplyToOrganizationDAL"/>.
        /// </summary>
        internal CorporateNutritionOrganizationApplyToOrganizationDAL(
            ISessionManager sessionManager, 
            ICacheConsistencyManager<BO.CorporateNutritionOrganizationApplyToOrganization, CachedCorporateNutritionOrganizationApplyToOrganization>
                consistencyManager)
            : base(sessionManager, Repositories.CorporateNutritionOrganizationApplyToOrganization, consistencyManager) { }

        /// <summary>Провести индексацию.
        /// </summary>
        protected override void Reindex()
        {
            // Both indexes are rebuilt from the whole cache and then assigned, so readers see
            // either the old or the new dictionary and never a half-built one.
            CorporateNutritionOrganizationIdIndex = Cache.Values
                .GroupBy(e => e.CorporateNutritionOrganizationId)
                .ToDictionary(g => g.Key, g => g.Select(e => e.Id).ToList());
            OrganizationIdIndex = Cache.Values
                .GroupBy(e => e.OrganizationId)
                .ToDictionary(g => g.Key, g => g.Select(e => e.Id).ToList());

            // Runs after the standard indexes are assigned, so custom indexes can rely on them.
            ReindexCustom();
        }

        #region Пользовательская индексация

        /// <summary>Возвращает все кэшированные связи по идентификатору корпоративной программы
        /// </summary>
        /// <param name="key">Идентификатор корпоративной программы</param>
        public HashSet<CachedCorporateNutritionOrganizationApplyToOrganization> 
            GetAllByCorporateNutritionOrganizationId(Guid key)
        {
            using (EnterReadMode())
            {
                // Runs inside the read lock because the lazy sequence reads Cache and the index;
                // enumerating it after the lock is released would race with a reindex.
                return GetAllByCorporateNutritionOrganizationIdAsEnumerable(key).ToHashSetOrEmpty();
            }
        }

        /// <summary>Возвращает кэшированные связи по идентификатору корпоративной программы
        /// </summary>
        /// <param name="key">Идентификатор корпоративной программы</param>
        /// <param name="filter">Фильтр</param>
        public HashSet<CachedCorporateNutritionOrganizationApplyToOrganization> 
            GetAllByCorporateNutritionOrganizationId(Guid key, Func<CachedCorporateNutritionOrganizationApplyToOrganization, bool> filter)
        {
            using (EnterReadMode())
            {
                return GetAllByCorporateNutritionOrganizationIdAsEnumerable(key).Where(filter).ToHashSetOrEmpty();
            }
        }

        /// <summary>Возвращает все кэшированные связи по идентификатору корпоративной программы
        /// </summary>
        /// <param name="key">Идентификатор корпоративной программы</param>
        public async Task<HashSet<CachedCorporateNutritionOrganizationApplyToOrganization>> 
            GetAllByCorporateNutritionOrganizationIdAsync(Guid key)
        {
            using (await EnterReadModeAsync())
            {
                return GetAllByCorporateNutritionOrganizationIdAsEnumerable(key).ToHashSetOrEmpty();
            }
        }

        /// <summary>Возвращает кэшированные связи по идентификатору корпоративной программы
        /// </summary>
        /// <param name="key">Идентификатор корпоративной программы</param>
        /// <param name="filter">Фильтр</param>
        public async Task<HashSet<CachedCorporateNutritionOrganizationApplyToOrganization>> 
            GetAllByCorporateNutritionOrganizationIdAsync(Guid key, Func<CachedCorporateNutritionOrganizationApplyToOrganization, bool> filter)
        {
            using (await EnterReadModeAsync())
            {
                return GetAllByCorporateNutritionOrganizationIdAsEnumerable(key).Where(filter).ToHashSetOrEmpty();
            }
        }

        /// <summary>Вернуть ленивую последовательность всех <see cref="CachedCorporateNutritionOrganizationApplyToOrganization"/> по идентификатору корпоративной программы
        /// </summary>
        private IEnumerable<CachedCorporateNutritionOrganizationApplyToOrganization> GetAllByCorporateNutritionOrganizationIdAsEnumerable(Guid key)
        {
            // A key with no links is absent from the index rather than mapped to an empty list, so
            // the miss means "no links".
            if (!CorporateNutritionOrganizationIdIndex.TryGetValue(key, out var ids))
            {
                return Array.Empty<CachedCorporateNutritionOrganizationApplyToOrganization>();
            }

            // Assumes every indexed id is present in Cache; Reindex builds both from the same
            // values, so they match.
            return ids.Select(id => Cache[id]);
        }

        /// <summary>Возвращает идентификаторы связи по идентификатору корпоративной программы
        /// </summary>
        public ICollection<Guid> GetAllIdsByCorporateNutritionOrganizationId(Guid key)
        {
            using (EnterReadMode())
            {
                // The returned list is the index's own instance, not a copy, so callers must not
                // change it, and it can be replaced by the next reindex.
                if (!CorporateNutritionOrganizationIdIndex.TryGetValue(key, out var ids))
                {
                    return Array.Empty<Guid>();
                }

                return ids;
            }
        }

        /// <summary>Проверить существование по идентификатору корпоративной программы
        /// </summary>
        public bool ExistsByCorporateNutritionOrganizationId(Guid key)
        {
            using (EnterReadMode())
            {
                // True only when at least one link exists, since the index holds no empty groups.
                return CorporateNutritionOrganizationIdIndex.ContainsKey(key);
            }
        }

        /// <summary>Проверить существование по идентификатору корпоративной программы
        /// </summary>
        public async Task<bool> ExistsByCorporateNutritionOrganizationIdAsync(Guid key)
        {
            using (await EnterReadModeAsync())
            {
                return CorporateNutritionOrganizationIdIndex.ContainsKey(key);
            }
        }

        /// <summary>Возвращает все кэшированные связи по идентификатору организации
        /// </summary>
        /// <param name="key">Идентификатор организации</param>
        public HashSet<CachedCorporateNutritionOrganizationApplyToOrganization>
            GetAllByOrganizationId(Guid key)
        {
            using (EnterReadMode())
            {
                return GetAllByOrganizationIdAsEnumerable(key).ToHashSetOrEmpty();
            }
        }

        /// <summary>Возвращает кэшированные связи по идентификатору организации
        /// </summary>
        /// <param name="key">Идентификатор организации</param>
        /// <param name="filter">Фильтр</param>
        public HashSet<CachedCorporateNutritionOrganizationApplyToOrganization>
            GetAllByOrganizationId(Guid key, Func<CachedCorporateNutritionOrganizationApplyToOrganization, bool> filter)
        {
            using (EnterReadMode())
            {
                return GetAllByOrganizationIdAsEnumerable(key).Where(filter).ToHashSetOrEmpty();
            }
        }

        /// <summary>Возвращает все кэшированные связи по идентификатору организации
        /// </summary>
        /// <param name="key">Идентификатор организации</param>
        public async Task<HashSet<CachedCorporateNutritionOrganizationApplyToOrganization>>
            GetAllByOrganizationIdAsync(Guid key)
        {
            using (await EnterReadModeAsync())
            {
                return GetAllByOrganizationIdAsEnumerable(key).ToHashSetOrEmpty();
            }
        }

        /// <summary>Возвращает кэшированные связи по идентификатору организации
        /// </summary>
        /// <param name="key">Идентификатор организации</param>
        /// <param name="filter">Фильтр</param>
        public async Task<HashSet<CachedCorporateNutritionOrganizationApplyToOrganization>>
            GetAllByOrganizationIdAsync(Guid key, Func<CachedCorporateNutritionOrganizationApplyToOrganization, bool> filter)
        {
            using (await EnterReadModeAsync())
            {
                return GetAllByOrganizationIdAsEnumerable(key).Where(filter).ToHashSetOrEmpty();
            }
        }

        /// <summary>Вернуть ленивую последовательность всех <see cref="CachedCorporateNutritionOrganizationApplyToOrganization"/> по идентификатору организации
        /// </summary>
        private IEnumerable<CachedCorporateNutritionOrganizationApplyToOrganization> GetAllByOrganizationIdAsEnumerable(Guid key)
        {
            if (!OrganizationIdIndex.TryGetValue(key, out var ids))
            {
                return Array.Empty<CachedCorporateNutritionOrganizationApplyToOrganization>();
            }

            // Evaluated lazily, so callers must finish enumerating while they hold the read lock.
            return ids.Select(id => Cache[id]);
        }

        /// <summary>Возвращает идентификаторы связи по идентификатору организации
        /// </summary>
        public ICollection<Guid> GetAllIdsByOrganizationId(Guid key)
        {
            using (EnterReadMode())
            {
                // As with the programme index, the stored list is returned as is and must be
                // treated as read only.
                if (!OrganizationIdIndex.TryGetValue(key, out var ids))
                {
                    return Array.Empty<Guid>();
                }

                return ids;
            }
        }

        /// <summary>Проверить существование по идентификатору организации
        /// </summary>
        public bool ExistsByOrganizationId(Guid key)
        {
            using (EnterReadMode())
            {
                return OrganizationIdIndex.ContainsKey(key);
            }
        }

        /// <summary>Проверить существование по идентификатору организации
        /// </summary>
        public async Task<bool> ExistsByOrganizationIdAsync(Guid key)
        {
            using (await EnterReadModeAsync())
            {
                return OrganizationIdIndex.ContainsKey(key);
            }
        }

        #endregion

        /// <summary>Возвращает все корпоративные программы, обслуживающие организацию
        /// </summary>
        /// <param name="organizationId">Идентификатор организации</param>
        public HashSet<Guid> GetAllCnoIdsByOrganizationId(Guid organizationId)
        {
            // Several links may point to the same programme for one organization; the set
            // collapses them to distinct ids.
            using (EnterReadMode())
            {
                // ReSharper disable once InconsistentlySynchronizedField
                return OrganizationIdIndex.TryGetValue(organizationId, out var ids)
                ? ids.Select(id => Cache[id].CorporateNutritionOrganizationId).ToHashSetOrEmpty()
                    : new HashSet<Guid>();
            }
        }

        /// <summary>Возвращает все корпоративные программы, обслуживающие организацию
        /// </summary>
        /// <param name="organizationId">Идентификатор организации</param>
        public async Task<HashSet<Guid>> GetAllCnoIdsByOrganizationIdAsync(Guid organizationId)
        {
            using (await EnterReadModeAsync())
            {
                // ReSharper disable once InconsistentlySynchronizedField
                return OrganizationIdIndex.TryGetValue(organizationId, out var ids) 
                    ? ids.Select(id => Cache[id].CorporateNutritionOrganizationId).ToHashSetOrEmpty()
                    : new HashSet<Guid>();
            }
        }
        
        /// <summary>Получить список организаций, которым
        /// принадлежит данная корпоративная программа.
        /// </summary>
        public Guid[] GetOrganizationIdsByCnoId(Guid cnoId)
        {
            using (EnterReadMode())
            {
                // One organization id per link; the array may hold repeats if several links join
                // the same programme and organization.
                return CorporateNutritionOrganizationIdIndex.TryGetValue(cnoId, out var resultIds)
                    ? resultIds.Select(id => Cache[id].OrganizationId).ToArray()
                    : Array.Empty<Guid>();
            }
        }

        /// <summary>Попробовать получить кэш связи корпоративной программы и организации
        /// </summary>
        public CachedCorporateNutritionOrganizationApplyToOrganization TryGetByExistence(Guid cnoId, Guid organizationId)
        {
            using (EnterReadMode())
            {
                // Scans only the links of one programme, so the cost grows with that programme's
                // organization count rather than the whole cache; returns null when there is no
                // match.
                return CorporateNutritionOrganizationIdIndex.TryGetValue(cnoId, out var applyIds)
                    ? applyIds.Select(id => Cache[id]).FirstOrDefault(cnoApply => cnoApply.OrganizationId == organizationId)
                    : null;
            }
        }

        /// <summary>Проверить связь корпоративной программы и организации
        /// </summary>
        public bool Exists(Guid cnoId, Guid organizationId)
        {
            using (EnterReadMode())
            {
                // Same lookup as TryGetByExistence without building the cached item for the
                // caller.
                return CorporateNutritionOrganizationIdIndex.TryGetValue(cnoId, out var applyIds) 
                       && applyIds.Select(id => Cache[id])
                           .Any(cnoApply => cnoApply.OrganizationId == organizationId);
            }
        }

        /// <summary>Получить сопоставление списка организаций, которым
        /// принадлежит данная корпоративная программа.
        /// </summary>
        /// <returns>
        /// cno id -> organization ids
        /// </returns>
        public Dictionary<Guid, List<Guid>> GetByCnoIds(IEnumerable<Guid> cnoIds)
        {
            using (EnterReadMode())
            {
                return GetByCnoIdsInternal(cnoIds);
            }
        }

        /// <summary>Получить сопоставление списка организаций, которым
        /// принадлежит данная корпоративная программа.
        /// </summary>
        /// <returns>
        /// cno id -> organization ids
        /// </returns>
        public async Task<Dictionary<Guid, List<Guid>>> GetByCnoIdsAsync(IEnumerable<Guid> cnoIds)
        {
            using (await EnterReadModeAsync())
            {
                return GetByCnoIdsInternal(cnoIds);
            }
        }

        /// <summary>
        /// Must be called inside a read lock. Programme ids with no links are left out of the
        /// result instead of mapping to an empty list; a repeated id in the input makes
        /// ToDictionary throw.
        /// </summary>
        private Dictionary<Guid, List<Guid>> GetByCnoIdsInternal(IEnumerable<Guid> cnoIds)
        {
            return cnoIds
                .Select(cnoId => new
                {
                    CnoId = cnoId,
                    OrganizationApplyIds = CorporateNutritionOrganizationIdIndex.GetValueOrDefault(cnoId)
                })
                .Where(x => x.OrganizationApplyIds != null)
                .ToDictionary(
                    k => k.CnoId,
                    v => v.OrganizationApplyIds
                        .Select(id => Cache[id].OrganizationId)
                        .ToList()
                );
        }
    }
}
