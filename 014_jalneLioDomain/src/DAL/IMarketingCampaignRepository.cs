using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.MarketingCampaign;
using NHibernate;

using MarketingCampaign = jalneLio.Domain.BO.MarketingCampaign.MarketingCampaign;

namespace jalneLio.Domain.DAL
{
	/// <summary>
	/// Campaign storage. Campaigns can move into a network and are synced per company in batches.
	/// </summary>
	public interface IMarketingCampaignRepository : IMergedToNetworkRepository<MarketingCampaign>, ICompanySyncRepository<MarketingCampaign, BatchedEntitiesInfo>
	{
		/// <summary>
		/// Keyed by Guid; a null companyId covers all companies.
		/// </summary>
		[NotNull]
		Dictionary<Guid, List<McWithPeriodicBindings>> GetCampaignsWithPeriodicBindings([NotNull] ISession session, short? companyId = null);

		/// <summary>
		/// Inactive campaigns are included only when getInactive is true.
		/// </summary>
		[NotNull]
		IList<MarketingCampaign> GetByOrganizationOrNetworkId([NotNull] ISession session, Guid organizationOrNetworkId, bool getInactive);

		/// <summary>
		/// Campaigns of an organization that belongs to the given network.
		/// </summary>
		[NotNull]
		IList<MarketingCampaign> GetByOrganizationInNetwork([NotNull] ISession session, [NotNull] INetwork network, [NotNull] IOrganization organization, bool getInactive);

		/// <summary>
		/// Same inputs as GetByOrganizationInNetwork, but the organization comes first in the
		/// parameter list.
		/// </summary>
		[NotNull]
		IList<MarketingCampaign> GetByOrganization([NotNull] ISession session, [NotNull] IOrganization organization, [NotNull] INetwork network, bool getInactive);

		/// <summary>
		/// Active campaigns across all companies.
		/// </summary>
		[NotNull]
		IList<MarketingCampaign> GetAllActive([NotNull] ISession session);

		/// <param name="session">Сессия БД.</param>
		/// <param name="corporateNutritionOrganizationId">Идентификатор Корп. питания.</param>
		/// <param name="includeInactive">Включать ли неактивные маркетинговые кампании.</param>
		/// <returns>Список маркетинговых кампаний, привязанных к организации Корп. питания</returns>
		[NotNull]
		IList<MarketingCampaign> GetBindedMarketingCampaigns([NotNull] ISession session, Guid corporateNutritionOrganizationId, bool includeInactive);

		/// <summary>
		/// Returns only the ids of the bound campaigns, not the campaign entities.
		/// </summary>
		[NotNull]
		IList<Guid> GetBindedMarketingCampaignIds([NotNull] ISession session, Guid corporateNutritionOrganizationId, bool includeInactive);

		/// <summary>
		/// Returns only the names of the bound campaigns, not the campaign entities.
		/// </summary>
		[NotNull]
		IList<string> GetBindedMarketingCampaignNames([NotNull] ISession session, Guid corporateNutritionOrganizationId, bool includeInactive);

		/// <summary>
		/// Найти маркетинговую кампанию для braratroWeb. В случае обнаружения множества таких кампаний генерируется исключение.
		/// </summary>
		/// <param name="session">Сессия БД.</param>
		/// <param name="corporateNutritionOrganizationId">Идентификатор Корп. питания.</param>
		/// <param name="promotionType">Тип промоушена в braratroWeb.</param>
		/// <param name="name">Наименование кампании.</param>
		/// <param name="includeInactive">Включать ли неактивные маркетинговые кампании.</param>
		/// <returns>Экземпляр маркетинговой кампании или <c>null</c>, если не найден.</returns>
		[CanBeNull]
		MarketingCampaign GetBraratroWebMarketingCampaign([NotNull] ISession session, Guid corporateNutritionOrganizationId,
			BraratroWebPromotionType promotionType, string name, bool includeInactive);

		/// <summary>
		/// Найти маркетинговые кампании для braratroWeb.
		/// </summary>
		/// <param name="session">Сессия БД.</param>
		/// <param name="companyId">Организация, в разрезе которой запрашиваются маркетинговые кампании.</param>
		/// <param name="promotionTypes">Список запрашиваемых типов промоушенов.</param>
		/// <param name="includeInactive">Включать ли неактивные маркетинговые кампании.</param>
		/// <returns>Список маркетинговых кампаний.</returns>
		[NotNull]
		IList<MarketingCampaign> GetByPromotionTypes([NotNull] ISession session, short companyId,
			[NotNull] IList<BraratroWebPromotionType> promotionTypes, bool includeInactive);

		/// <summary>
		/// Метод получает маркетинговые кампании сети по Id корп. питания
		/// </summary>
		/// <param name="session">Сессия БД.</param>
		/// <param name="corporateNutritionOrganizationId">Идентификатор Корп. питания.</param>
		/// <returns>Список маркетинговых кампаний, привязанных к организации Корп. питания</returns>
		[NotNull]
		IList<MarketingCampaign> GetBindedMarketingCampaigns([NotNull] ISession session, Guid corporateNutritionOrganizationId);

		/// <summary>
		/// Returns a query that has not run yet; it runs only when enumerated, while the session is
		/// still open. A null isActive applies no activity filter.
		/// </summary>
		[Pure, NotNull]
		IQueryable<MarketingCampaign> GetFilteredPromotionsQueryForBraratroWeb(ISession session, short companyId, bool? isActive);
	}
}
