using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.BO.MarketingCampaign;
using jalneLio.Domain.DAL;
using Brarovo.Framework.Common;
using Brarovo.Framework.Common.Helpers;

namespace jalneLio.Domain.DALV2 {

	/// <summary>
	/// DAO для навигации в контейнер MarketingCampaign.
	/// </summary>
	public class MarketingCampaignDAL : CompanyLinkedDAL<CachedMarketingCampaign, MarketingCampaign> {

		// CorporateNutritionOrganizationId индекс.
		private Dictionary<Guid, List<Guid>> CorporateNutritionOrganizationIdIndex = new Dictionary<Guid, List<Guid>>();

		internal MarketingCampaignDAL(ISessionManager sessionManager, ICacheConsistencyManager<MarketingCampaign, CachedMarketingCampaign> consistencyManager) :
			base(sessionManager, Repositories.MarketingCampaign, consistencyManager) {
		} // ctor

		/// <summary>
		/// Both indexes are rebuilt from the same cache snapshot before the custom step;
		/// EntitiesByCompanyId is held by the base class.
		/// </summary>
		protected override void Reindex() {
			// Индекс значений навигации CorporateNutritionOrganizationId.
			CorporateNutritionOrganizationIdIndex = Cache.Values.GroupBy(e => e.CorporateNutritionOrganizationId).ToDictionary(g => g.Key, g => g.Select(e => e.Id).ToList());
			// Индекс значений навигации CompanyId.
			EntitiesByCompanyId = Cache.Values.GroupBy(e => e.CompanyId).ToDictionary(g => g.Key, g => g.Select(e => e.Id).ToList());
			// Дополнительные действия.
			ReindexCustom();
		} // Reindex

		#region CorporateNutritionOrganizationId

		/// <summary>Возвращает экземпляры, [связанные с заданным значением навигации CorporateNutritionOrganizationId]</summary>
		public HashSet<CachedMarketingCampaign> GetAllByCorporateNutritionOrganizationId(Guid key) {
			using (EnterReadMode()) {
				return GetAllByCorporateNutritionOrganizationIdAsEnumerable(key).ToHashSetOrEmpty();
			}
		} // GetAllByCorporateNutritionOrganizationId


		/// <summary>Возвращает экземпляры, [связанные с заданным значением навигации CorporateNutritionOrganizationId], удовлетворяющие заданному (предикатному) фильтру.</summary>
		public HashSet<CachedMarketingCampaign> GetAllByCorporateNutritionOrganizationId(Guid key, Func<CachedMarketingCampaign, bool> filter) {
			using (EnterReadMode()) {
				return GetAllByCorporateNutritionOrganizationIdAsEnumerable(key).Where(filter).ToHashSetOrEmpty();
			}
		} // GetAllByCorporateNutritionOrganizationId


		/// <summary>Возвращает экземпляры, [связанные с заданным значением навигации CorporateNutritionOrganizationId] асинхронно.</summary>
		public async Task<HashSet<CachedMarketingCampaign>> GetAllByCorporateNutritionOrganizationIdAsync(Guid key) {
			using (await EnterReadModeAsync()) {
				return GetAllByCorporateNutritionOrganizationIdAsEnumerable(key).ToHashSetOrEmpty();
			}
		} // GetAllByCorporateNutritionOrganizationIdAsync


		/// <summary>Возвращает экземпляры, [связанные с заданным значением навигации CorporateNutritionOrganizationId], удовлетворяющие заданному (предикатному) фильтру.</summary>
		public async Task<HashSet<CachedMarketingCampaign>> GetAllByCorporateNutritionOrganizationIdAsync(Guid key, Func<CachedMarketingCampaign, bool> filter) {
			using (await EnterReadModeAsync()) {
				return GetAllByCorporateNutritionOrganizationIdAsEnumerable(key).Where(filter).ToHashSetOrEmpty();
			}
		} // GetAllByCorporateNutritionOrganizationIdAsync



		private IEnumerable<CachedMarketingCampaign> GetAllByCorporateNutritionOrganizationIdAsEnumerable(Guid key) {
			List<Guid> ids;
			if (!CorporateNutritionOrganizationIdIndex.TryGetValue(key, out ids)) {
				return Array.Empty<CachedMarketingCampaign>();
			}
			// Lazy over Cache; callers materialize it while holding the read lock.
			return ids.Select(id => Cache[id]);
		} // GetAllByCorporateNutritionOrganizationIdAsEnumerable


		/// <summary>Возвращает идентификаторы экземпляров, [связанных с заданным значением навигации CorporateNutritionOrganizationId].</summary>
		public ICollection<Guid> GetAllIdsByCorporateNutritionOrganizationId(Guid key) {
			using (EnterReadMode()) {
				List<Guid> ids;
				if (!CorporateNutritionOrganizationIdIndex.TryGetValue(key, out ids)) {
					return Array.Empty<Guid>();
				}
				// Returns the shared index list, not a copy.
				return ids;
			}
		} // GetAllIdsByCorporateNutritionOrganizationId


		/// <summary>Проверяет наличие хотя бы одного экземпляра, [связанного с заданным значением навигации CorporateNutritionOrganizationId].</summary>
		public bool ExistsByCorporateNutritionOrganizationId(Guid key) {
			using (EnterReadMode()) {
				return CorporateNutritionOrganizationIdIndex.ContainsKey(key);
			}
		} // ExistsByCorporateNutritionOrganizationId


		/// <summary>Проверяет наличие хотя бы одного экземпляра, [связанного с заданным значением навигации CorporateNutritionOrganizationId], асинхронно.</summary>
		public async Task<bool> ExistsByCorporateNutritionOrganizationIdAsync(Guid key) {
			using (await EnterReadModeAsync()) {
				return CorporateNutritionOrganizationIdIndex.ContainsKey(key);
			}
		} // ExistsByCorporateNutritionOrganizationIdAsync
		#endregion

		#region Custom section

		/// <summary>
		/// Campaigns are reached through the company's corporate nutrition organizations, not
		/// through CompanyId. getInactive takes all organizations; otherwise working ones on
		/// dateToCheck when checkServicePeriod is set, else active ones.
		/// </summary>
		public ICollection<IMarketingCampaign> GetAllByCompanyId(short companyId, bool getInactive, bool checkServicePeriod = true, DateTime? dateToCheck = null) {
			IEnumerable<CachedCorporateNutritionOrganization> allCorpNutOrgs = getInactive ? DALs.CorporateNutritionOrganization.GetByCompanyId(companyId) :
					checkServicePeriod ? DALs.CorporateNutritionOrganization.GetWorkingByCompanyId(companyId, dateToCheck) : DALs.CorporateNutritionOrganization.GetActiveByCompanyId(companyId);
			// Each organization lookup takes its own read lock, so the combined result is not one
			// consistent snapshot.
			var allCampaigns = allCorpNutOrgs.SelectMany(cno => GetAllByCorporateNutritionOrganizationId(cno.Id));
			return FilterActive(allCampaigns, getInactive, checkServicePeriod, dateToCheck);
		} // GetAllByCompanyId


		public async Task<ICollection<IMarketingCampaign>> GetAllByCompanyIdAsync(short companyId, bool getInactive, bool checkServicePeriod = true, DateTime? dateToCheck = null) {
			// Same selection as GetAllByCompanyId, awaited one organization at a time.
			IEnumerable<CachedCorporateNutritionOrganization> allCorpNutOrgs = getInactive ? await DALs.CorporateNutritionOrganization.GetByCompanyIdAsync(companyId) :
					checkServicePeriod ? await DALs.CorporateNutritionOrganization.GetWorkingByCompanyIdAsync(companyId, dateToCheck) : await DALs.CorporateNutritionOrganization.GetActiveByCompanyIdAsync(companyId);
			var allCampaigns = new List<CachedMarketingCampaign>();
			foreach (var cno in allCorpNutOrgs) {
				allCampaigns.AddRange(await GetAllByCorporateNutritionOrganizationIdAsync(cno.Id));
			}
			return FilterActive(allCampaigns, getInactive, checkServicePeriod, dateToCheck);
		} // GetAllByCompanyIdAsync

		/// <summary>
		/// getInactive returns everything unfiltered. Otherwise only active campaigns remain, and
		/// with checkServicePeriod only those whose period contains dateToCheck (by default the current time).
		/// </summary>
		private static ICollection<IMarketingCampaign> FilterActive(IEnumerable<CachedMarketingCampaign> mcs, bool getInactive, bool checkServicePeriod, DateTime? dateToCheck) {
			if (getInactive) {
				return mcs.ToList<IMarketingCampaign>();
			}
			mcs = mcs.Where(mc => mc.IsActive);
			if (checkServicePeriod) {
				// The same moment as the organization check in GetAllByCompanyId.
				mcs = mcs.Where(mc => (dateToCheck ?? SystemTime.Now).IsDateInPeriod(mc.PeriodFrom, mc.PeriodTo));
			}
			return mcs.ToList<IMarketingCampaign>();
		} // FilterActive


		/// <summary>
		/// Получает все активные акции. Используется только при ремонте кувалдой.
		/// </summary>
		public List<CachedMarketingCampaign> GetAllActive() {
			using (EnterReadMode()) {
				return Cache.Values.Where(x => x.IsActive).ToList();
			}
		}


		/// <summary>
		/// Получает все активные акции. Используется только при ремонте кувалдой.
		/// </summary>
		public async Task<List<CachedMarketingCampaign>> GetAllActiveAsync() {
			using (await EnterReadModeAsync()) {
				return Cache.Values.Where(x => x.IsActive).ToList();
			}
		}


		/// <summary>
		/// Получает все акции, которые действуют в данный момент. Используется только при ремонте кувалдой.
		/// </summary>
		public List<CachedMarketingCampaign> GetAllWorking(DateTime? dateTime = null) {
			// Defaults to the current time when no moment is given.
			dateTime = dateTime ?? SystemTime.Now;
			using (EnterReadMode()) {
				return Cache.Values.Where(x => x.IsActive && dateTime.Value.IsDateInPeriod(x.PeriodFrom, x.PeriodTo)).ToList();
			}
		}
		#endregion
	} // MarketingCampaignDAL
} // namespace
