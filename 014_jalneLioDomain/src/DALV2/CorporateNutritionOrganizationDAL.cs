using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.DAL;
using Brarovo.Framework.Common;
using Brarovo.Framework.Common.Helpers;

namespace jalneLio.Domain.DALV2
{
    /// <summary>
    /// DAL для кэширования справочника <see cref="BO.CorporateNutritionOrganization"/>
    /// </summary>
    public class CorporateNutritionOrganizationDAL :
        CompanyLinkedDAL<CachedCorporateNutritionOrganization, BO.CorporateNutritionOrganization>
    {
        /// <summary>
        /// Кэш активных программ.
        /// </summary>
        private ConcurrentDictionary<short, List<CachedCorporateNutritionOrganization>>
            activeProgramsByCompanyId = new ConcurrentDictionary<short, List<CachedCorporateNutritionOrganization>>();

        /// <summary>Создает экземпляр <see cref="CorporateNutritionOrganizationDAL"/>.
        /// </summary>
        internal CorporateNutritionOrganizationDAL(
            ISessionManager sessionManager, 
            ICacheConsistencyManager<BO.CorporateNutritionOrganization, CachedCorporateNutritionOrganization>
                consistencyManager)
            : base(sessionManager, Repositories.CorporateNutritionOrganization, consistencyManager) { }

        /// <summary>Провести индексацию.
        /// </summary>
        protected override void Reindex()
        {
            // Replaces the index as a whole for the same reason as in other DALs: readers never
            // see a partly built dictionary.
            EntitiesByCompanyId = Cache.Values
                .GroupBy(e => e.CompanyId)
                .ToDictionary(g => g.Key, g => g.Select(e => e.Id).ToList());
            // ReindexCustom also drops the active-programme cache, so it must run after the new
            // index is assigned or stale lists could be rebuilt from the old index.
            ReindexCustom();
        }

        /// <summary>
        /// Возвращает список всех активных программ заданного поставщика с необязательной фильтрацией.
        /// </summary>
        /// <remarks>
        /// Использовать эту функцию с фильтрацией по дате не следует, поскольку кеш не учитывает,
        /// что состояние программы поменялось по времени. Собственная обработка таймеров внутри
        /// CNO DAL не предполагается.
        /// </remarks>
        public List<CachedCorporateNutritionOrganization> GetActiveByCompanyId(
                short companyId, Func<CachedCorporateNutritionOrganization, bool> filter = null)
        {
            // Builds the result inside the read lock; the returned list is a new copy, so callers
            // may change it without touching the shared cache.
            using (EnterReadMode())
            {
                IEnumerable<CachedCorporateNutritionOrganization> activePrograms = GetActiveByCompanyIdInternal(companyId);

                if (filter is not null)
                {
                    activePrograms = activePrograms.Where(filter);
                }

                // The filter runs on every call over the cached active list; only the IsActive
                // selection is memoised.
                return activePrograms.ToList();
            }
        }

        /// <summary>
        /// Возвращает список всех активных программ заданного поставщика с необязательной фильтрацией.
        /// </summary>
        /// <remarks>
        /// Использовать эту функцию с фильтрацией по дате не следует, поскольку кеш не учитывает,
        /// что состояние программы поменялось по времени. Собственная обработка таймеров внутри
        /// CNO DAL не предполагается.
        /// </remarks>
        public async Task<List<CachedCorporateNutritionOrganization>> GetActiveByCompanyIdAsync(
            short companyId, Func<CachedCorporateNutritionOrganization, bool> filter = null)
        {
            using (await EnterReadModeAsync())
            {
                IEnumerable<CachedCorporateNutritionOrganization> activePrograms = GetActiveByCompanyIdInternal(companyId);

                if (filter is not null)
                {
                    activePrograms = activePrograms.Where(filter);
                }

                return activePrograms.ToList();
            }
        }

        /// <summary>
        /// Возвращает список всех активных и работающих программ заданного поставщика на заданный момент времени now (по умолчанию - текущее).
        /// </summary>
        public List<CachedCorporateNutritionOrganization> GetWorkingByCompanyId(short companyId, DateTime? now = null)
        {
            // The default moment is fixed once here, so every item in one call is checked against
            // the same time.
            now ??= SystemTime.Now;

            // Activity is taken from the memoised list, while the date check is applied at call
            // time and so follows the clock.
            return GetActiveByCompanyId(companyId,
                cno => DateTimeHelper.IsDateInPeriod(now.Value, cno.ServiceFrom, cno.ServiceTo));
        }

        /// <summary>
        /// Возвращает список всех активных и работающих программ заданного поставщика на заданный момент времени now (по умолчанию - текущее).
        /// </summary>
        public Task<List<CachedCorporateNutritionOrganization>> GetWorkingByCompanyIdAsync(short companyId, DateTime? now = null)
        {
            now ??= SystemTime.Now;

            return GetActiveByCompanyIdAsync(companyId,
                cno => DateTimeHelper.IsDateInPeriod(now.Value, cno.ServiceFrom, cno.ServiceTo));
        }

        /// <summary>
        /// Получить идентификаторы всех корпоративных программ, работающих
        /// на заданный момент времени now (по умолчанию - текущее).
        /// </summary>
        public HashSet<Guid> GetAllWorkingIds(DateTime? now = null)
        {
            // Unlike the per-supplier methods, this scans every cached programme and does not
            // check IsActive.
            now ??= SystemTime.Now;

            using (EnterReadMode())
            {
                return Cache.Values
                    .Where(cno => DateTimeHelper.IsDateInPeriod(now.Value, cno.ServiceFrom, cno.ServiceTo))
                    .Select(cno => cno.Id)
                    .ToHashSetOrEmpty();
            }
        }

        /// <summary>
        /// Возвращает активна ли в данный момент корп. программа для это поставщика.
        /// </summary>
        public bool IsWorking(Guid cnoId, DateTime? now = null)
        {
            // TryGetById is called without an explicit lock here; a missing programme gives false
            // rather than an exception.
            var cno = TryGetById(cnoId);

            // здесь нету проверки cno.IsActive, чтобы код не сломался для клиента, обновленного раньше сервера
            return cno != null && DateTimeHelper.IsDateInPeriod(now ?? SystemTime.Now, cno.ServiceFrom, cno.ServiceTo);
        }

        /// <summary>
        /// Вернуть список всех активных программ заданного поставщика.
        /// </summary>
        private List<CachedCorporateNutritionOrganization> GetActiveByCompanyIdInternal(short companyId)
        {
            // Memoised per supplier until the next reindex; callers under the read lock share the
            // same list instance.
            if (activeProgramsByCompanyId.TryGetValue(companyId, out var result))
            {
                return result;
            }
            // ReSharper disable once InconsistentlySynchronizedField
            result = EntitiesByCompanyId.TryGetValue(companyId, out var ids)
                ? ids.Select(id => Cache[id]).Where(cno => cno.IsActive).ToList()
                : new List<CachedCorporateNutritionOrganization>();
            activeProgramsByCompanyId[companyId] = result;
            return result;
        }

        protected override void ReindexCustom()
        {
            base.ReindexCustom();
            // Replaced with a new dictionary instead of being cleared, so a reader holding the old
            // instance still sees a consistent set.
            activeProgramsByCompanyId = new ConcurrentDictionary<short, List<CachedCorporateNutritionOrganization>>();
        }
    }

    public class CorporateNutritionOrganizationDALByCompany :
        DALByKey<CachedCorporateNutritionOrganization, BO.CorporateNutritionOrganization, short, CorporateNutritionOrganizationDAL>
    {
        public CorporateNutritionOrganizationDALByCompany(ISessionManager sessionManager, 
            Common.Domain.DAL.IReadonlyRepository<BO.CorporateNutritionOrganization> baseRepository, 
            ICacheByKeyConsistencyManager<BO.CorporateNutritionOrganization, CachedCorporateNutritionOrganization, short> consistencyManager,
            Func<ISessionManager, ICacheConsistencyManager<BO.CorporateNutritionOrganization, CachedCorporateNutritionOrganization>, CorporateNutritionOrganizationDAL>
                createCacheFunc)
            : base(sessionManager, baseRepository, consistencyManager, createCacheFunc) { }

        /// <summary>
        /// The per-company DAL takes the shared global instance as its fallback cache.
        /// </summary>
        protected override CorporateNutritionOrganizationDAL GlobalCache => DALs.CorporateNutritionOrganization;
    }
}
