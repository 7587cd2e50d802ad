using System;
using System.Collections.Generic;
using NHibernate;
using jalneLio.Domain.BO.OrganizationTransaction;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.DAL.Api;
using jalneLio.Service.Contracts.Data;
using jalneLio.Service.Contracts.Data.Guests;
using jalneLio.Service.Contracts.Data.UserGroup;
using Organization = jalneLio.Domain.BO.Organization;
using Network = jalneLio.Domain.BO.Network;
using LegalEntity = jalneLio.Domain.BO.DaldeZa.LegalEntity;

namespace jalneLio.Domain.DAL
{
	/// <summary>
	/// «кладка с бизнес-объектами организаци€ми
	/// </summary>
	public interface IOrganizationRepository : IOrganizationDataProvider, IRevisionRepository<OrganizationExtended>
	{
		/// <summary>
		/// ƒостанет расширенные данные об организаци€х стерильных POS'ов
		/// </summary>
		/// <param name="session"></param>
		/// <returns></returns>
		IList<OrganizationExtended> GetOrganizationsToUpdatePos(ISession session);

		/// <summary>
		/// ≈динична€ выборка расширенных данных с предварительной инициализацией
		/// </summary>
		/// <param name="session">—ес€ NHibernate</param>
		/// <param name="id">»дентификатор организации</param>
		OrganizationExtended GetExtendedById(ISession session, Guid id);

		/// <summary>
		/// ¬ыборка расширенных данных с предварительной инициализацией
		/// </summary>
		/// <param name="session">—ес€ NHibernate</param>
		/// <param name="ids">ќбрабатываемое множество идентификаторов организаций</param>
		/// <param name="includeDeleted">признак включени€ удаленных объектов</param>
		IList<OrganizationExtended> GetExtendedByIds(ISession session,  IEnumerable<Guid> ids, bool includeDeleted);
	
		/// <summary>
		/// ¬ыбирает все организации определенной компании, включа€ удаленные
		/// </summary>
		/// <param name="session">—ес€ NHibernate</param>
		/// <param name="companyId">»дентификатор компании</param>
		/// <param name="includeDeleted">признак включени€ удаленных объектов</param>
		/// <param name="batchSize">—писок пачек дл€ подгрузки данных</param>
		IList<OrganizationExtended> GetExtendedByCompanyId(ISession session, short companyId, bool includeDeleted, int? batchSize = null);

		/// <summary>
		/// ¬ыбирает все организации определенной компании, включа€ удаленные
		/// </summary>
		/// <param name="session">—ес€ NHibernate</param>
		/// <param name="companyId">»дентификатор компании</param>
		/// <param name="includeDeleted">признак включени€ удаленных объектов</param>
		/// <param name="batchSize">—писок пачек дл€ подгрузки данных</param>
		IList<Organization> GetByCompanyId(ISession session, short companyId, bool includeDeleted, int? batchSize = null);

		/// <summary>
		/// ¬ыбирает идентификаторы всех организаций определенной компании, включа€ удаленные
		/// </summary>
		/// <param name="session">—ес€ NHibernate</param>
		/// <param name="companyId">»дентификатор компании</param>
		/// <param name="includeDeleted">признак включени€ удаленных объектов</param>
		IList<Guid> GetIdsByCompanyId(ISession session, short companyId, bool includeDeleted);

		/// <summary>
		/// ¬ыбирает идентификаторы всех организаций определенной компании, не включа€ удаленные
		/// </summary>
		/// <param name="session">—ес€ NHibernate</param>
		/// <param name="companyId">»дентификатор компании</param>
		IList<string> GetCrmIdsByCompanyId(ISession session, short companyId);

		/// <summary>
		/// ƒобавление организации
		/// </summary>
		/// <param name="session">—ес€ NHibernate</param>
		/// <param name="entity">ƒобавл€ема€ организаци€</param>
		/// <returns>ƒобавленна€ организаци€</returns>
		T Add<T>(ISession session, T entity) where T : OrganizationExtended;

		/// <summary>
		/// ¬ыборка организаций по юридическому лицу
		/// </summary>
		/// <param name="session">—ес€ NHibernate</param>
		/// <param name="legalEntity">DAL юр. лица</param>
		/// <returns>—писок организаций</returns>
		IList<OrganizationExtended> GetByLegalEntity(ISession session, LegalEntity legalEntity);

		/// <summary>
		/// ¬ыборка организаций по пользователю
		/// </summary>
		/// <param name="session">—ес€ NHibernate</param>
		/// <param name="loginEntry">DAL пользовател€</param>
		/// <returns>—писок организаций</returns>
		IList<Organization> GetByUser(ISession session, DaldeZaLoginEntry loginEntry);

		/// <summary>
		/// ¬ыборка организаций по списку внешних идентификаторов
		/// </summary>
		/// <param name="session"> лючевой параметр NH</param>
		/// <param name="externalIds">—писок внешних идентификаторов</param>
		/// <returns>¬сегда возвращает организации, т.е. список не может быть пустым, при выполнении метода.</returns>
		/// Ёксепшон кидаетс€ в случае, если не удалось найти ни одной организации, указанной в переданном списке.
		IList<Organization> GetByExternalIdList(ISession session, IList<string> externalIds);

		/// <summary>
		/// ¬ы€сн€ет ID организаций, к которым имеет доступ пользователь
		/// </summary>
		/// <param name="session"> лючевой параметр NH</param>
		/// <param name="loginEntry">—обственно,  пользователь</param>
		/// <returns>список ID</returns>
		IList<Guid> GetIdsByUser(ISession session, DaldeZaLoginEntry loginEntry);

		/// <summary>
		/// ¬ы€сн€ет ID всех организаций.
		/// </summary>
		/// <param name="session"> лючевой параметр NH</param>
		/// <returns>список ID</returns>
		IList<Guid> GetAllIds(ISession session);

		/// <summary>
		/// ¬ыборка организаций по пользователю со списком привилегий
		/// </summary>
		/// <param name="session"> лючевой параметр NH</param>
		/// <param name="loginEntry">DAL пользовател€</param>
		/// <param name="permissions">ѕрава доступа</param>
		/// <returns>—писок расширенных организаци€х</returns>
		IList<OrganizationIdNameInfo> GetByUserWithPermissions(ISession session, DaldeZaLoginEntry loginEntry, DaldeZaPermissions permissions);

		/// <summary>
		/// ¬ы€сн€ет ID организаций (с указанными правами доступа), к которым имеет доступ пользователь.
		/// </summary>
		/// <param name="session"> лючевой параметр NH</param>
		/// <param name="loginEntry"> пользователь, дл€ которого делаетс€ выборка</param>
		/// <param name="permissions">проверка наличи€ права доступа</param>
		/// <returns>список ID</returns>
		IList<Guid> GetIdsByUserWithPermissions(ISession session, DaldeZaLoginEntry loginEntry, DaldeZaPermissions permissions);

		/// <summary>
		/// ¬ыборка организаций по имени
		/// </summary>
		/// <param name="session"> лючевой параметр NH</param>
		/// <param name="name">»м€ организации</param>
		/// <returns>—писок организаций с указанным именем</returns>
		IList<Organization> GetByName(ISession session, string name);

		/// <summary>
		/// ¬ыборка организаций по пользователю
		/// </summary>
		/// <param name="session"> лючевой параметр NH</param>
		/// <param name="searchText">ѕоисковый текст</param>
		/// <param name="currentPage">“екуща€ страница (с 0)</param>
		/// <param name="pageSize">–азмер страницы</param>
		/// <param name="userName">»м€ пользовател€</param>
		/// <param name="includeEmptyCrmId">¬ключать организации без CrmId</param>
		/// <returns>—писок биз. объектов SimplifiedOrganization по текущей странице и с учётом поискового запроса</returns>
		IEnumerable<SimplifiedOrganization> GetSimplifiedOrganizationByUser(
			ISession session,
			string searchText,
			int currentPage,
			int pageSize,
			string userName,
			bool includeEmptyCrmId);

		/// <summary>
		/// ¬ыборка количества организаций по пользователю
		/// </summary>
		/// <param name="session"> лючевой параметр NH</param>
		/// <param name="searchText">ѕоисковый текст</param>
		/// <param name="userName">»м€ пользовател€</param>
		/// <param name="includeEmptyCrmId">¬ключать организации без CrmId</param>
		/// <returns>оличество организаций по текущей странице и с учётом поискового запроса</returns>
		int GetCountByUser(
			ISession session,
			string searchText,
			string userName,
			bool includeEmptyCrmId);

		/// <summary>
		/// ¬ыборка внешнего id по id организации
		/// </summary>
		/// <param name="session"> лючевой параметр NH</param>
		/// <param name="id">идентификатор организации</param>
		/// <returns>внешний id</returns>
		string GetExternalId(ISession session, Guid id);

		/// <summary>
		/// ¬ыборка организации по внешнему id
		/// </summary>
		/// <param name="session"> лючевой параметр NH</param>
		/// <param name="externalId">внешний id организации</param>
		/// <returns>искома€ организаци€</returns>
		OrganizationExtended GetByExternalId(ISession session, string externalId);

		/// <summary>
		/// ¬ыборка организации по внешнему id
		/// Id если организации не существует
		/// </summary>
		/// <param name="session"> лючевой параметр NH</param>
		/// <param name="externalId">внешний id организации</param>
		/// <returns>искома€ организаци€</returns>
		OrganizationExtended TryGetByExternalId(ISession session, string externalId);

		/// <summary>
		/// ¬ыборка идентификаторов всех организаций сети
		/// </summary>
		/// <remarks>
		/// ”читывает права доступа пользовател€
		/// </remarks>
		/// <param name="session"> лючевой параметр NH</param>
		/// <param name="network">—еть организаций</param>
		/// <param name="loginEntry">—ведени€ о пользователе</param>
		/// <param name="permission">тип проверки прав доступа к организаци€м</param>
		/// <returns></returns>
		IList<Guid> GetIds(ISession session, Network network, DaldeZaLoginEntry loginEntry, DaldeZaPermissions permission);

		/// <summary>
		/// Ђѕоказывает или нетї баланс карты в GooglePay 
		/// </summary>
		/// <param name="company">—истема лоалбности</param>
		/// <param name="corporateNutritionOrganizationId">»дентификатор организации дл€ которой получаем настройку</param>
		bool CompanyShowsBalancesInGooglePay(ICompany company, Guid corporateNutritionOrganizationId);

		/// <summary>
		/// ѕолучает общую валюту дл€ организаций. ƒл€ этого провер€ем, есть ли вообще €зыковые стороки дл€ валюты (по идее, есть всегда),
		/// если есть, получаем этот €зык дл€ каждой организации и, если все €зыки одинаковы - возвращаем €зыкову€ строку дл€ всех организаций,
		/// иначе возвращаем дефолтную €зыкову€ строку
		/// </summary>
		/// <param name="session"></param>
		/// <param name="organizationIds"></param>
		/// <returns></returns>
		string GetCommonCurrencyIsoNameOrDefault(ISession session, Guid[] organizationIds);

		/// <summary>
		/// ѕолучает следующий свободный ExternalId дл€ организации
		/// </summary>
		/// <param name="session"></param>
		/// <param name="exceptIds">»дентификаторы, которые надо исключить из рассмотрени€</param>
		/// <returns></returns>
		string GetNextExternalId(ISession session, HashSet<string> exceptIds = null);

		/// <summary>
		/// ¬ыборка учрезвычайно простых организаций по ID
		/// </summary>
		/// <param name="session"></param>
		/// <param name="ids"></param>
		/// <returns></returns>
		IList<SimplifiedOrganization> GetSimplifiedOrganizationByIds(ISession session, IList<Guid> ids);

		/// <summary>
		/// Returns organization data shaped for the UI cache rather than full domain entities.
		/// </summary>
		IList<OrganizationForUiCache> GetOrganizationsForUi(ISession session);

		/// <summary>
		/// Same shape as GetOrganizationsForUi, limited to the given organization ids.
		/// </summary>
		IList<OrganizationForUiCache> GetOrganizationsForUiByIds(ISession session, ICollection<Guid> ids);

		/// <summary>
		/// Used to refresh the UI cache incrementally: the caller passes the organization revision
		/// it already holds.
		/// </summary>
		IList<OrganizationForUiCache> GetOrganizationsForUiByRevision(
			ISession session,
			long organizationRevision);

		/// <summary>
		/// Organizations this login may bind to a legal entity that is being created.
		/// </summary>
		IList<Guid> GetBindableOrganizationIdsForNewLegalEntity(ISession session, DaldeZaLoginEntry loginEntry);

		/// <summary>
		/// Tells whether the login may create a legal entity at all, so the caller can check before
		/// offering it.
		/// </summary>
		bool CanUserCreateNewLegalEntity(ISession session, DaldeZaLoginEntry loginEntry);

		/// <summary>
		/// Organizations changed in the given revision, loaded together with their image.
		/// </summary>
		IList<Organization> GetByRevisionWithImage(ISession session, long revision);
		/// <summary>
		/// A maxKnownRevision of -1, the default, means the caller holds no revision yet.
		/// </summary>
		IList<OrganizationExtended> GetAllWithCrmId(ISession session, long maxKnownRevision = -1);
		/// <summary>
		/// Same filter and revision rule as GetAllWithCrmId, but returns the shape used by the RMS
		/// API.
		/// </summary>
		IList<OrganizationInfoForRmsApi> GetAllWithCrmIdForRmsApi(ISession session, long maxKnownRevision = -1);
		IList<OrganizationExtended> GetAllActive(ISession session);
		IList<Organization> GetAllWithoutCrmId(ISession session);
		/// <summary>
		/// Resolves the time zone for an organization, so local times for it are computed in one
		/// place.
		/// </summary>
		TimeZoneInfo GetOrganizationTimezone(ISession session, Organization organization);
		/// <summary>
		/// Loads the organization with all its related data, unlike GetExtendedById.
		/// </summary>
		OrganizationExtended GetFull(ISession session, Guid organizationId);
		/// <summary>
		/// Try pattern: a false return means no organization has this CrmId, and the out value
		/// should not be used.
		/// </summary>
		bool TryGetByCrmId(ISession session, string crmId, out OrganizationExtended organizationExtended);
		/// <summary>
		/// Returns the creation time of the organization with the given id.
		/// </summary>
		DateTime GetWhenCreated(ISession session, Guid organizationId);
		
		/// <summary>
		/// ”даление информации об организации из базы
		/// </summary>
		/// <param name="session"></param>
		/// <param name="organizationOrNetworkId"></param>
		/// <param name="useTableLocks"></param>
		/// <param name="deleteGuests">ѕризнак того, что вместе с организацией надо удалить и всех гостей</param>
		void PhysicallyDeleteOrganization(ISession session, Guid organizationOrNetworkId, bool useTableLocks, bool deleteGuests = false);

		/// <summary>
		/// Удаление гостей организации из базы
		/// </summary>
		/// <param name="session"></param>
		/// <param name="organizationOrNetworkId"></param>
		/// <param name="mode"> оличество гостей/им€ гостя дл€ удалени€</param>
		/// <param name="useTableLocks"></param>
		int PhysicallyDeleteGuests(ISession session, Guid organizationOrNetworkId, DeleteGuestsMode mode, bool useTableLocks);
		/// <summary>
		/// Deleted organizations are counted by default; pass false to count only live ones.
		/// </summary>
		int GetOrganizationsCount(ISession session, bool includeDeleted = true);
		/// <summary>
		/// Removes the given organization entity through the session.
		/// </summary>
		void Remove(ISession session, OrganizationExtended organization);

		/// <summary>
		/// —охран€ет дату удалени€ в организации по CrmId
		/// </summary>
		/// <param name="crmId">»дентификатор организации</param>
		/// <returns>Возвращает организацию с сохраненной после изменения датой удаления для корректного вывода в лог</returns>
		OrganizationExtended MarkAsDeleted(ISession session, string crmId);

		/// <summary>
		/// ¬озвращает количество неэкспортированных организаций
		/// </summary>
		int GetNotExportedActiveOrganizationsCount(ISession session, short[] companyIds);

		/// <summary>
		/// ¬озвращает статус транзиции (используетс€ прил миграции в on-premise)
		/// </summary>
		/// <param name="session"></param>
		/// <param name="organizationId"></param>
		TransitionStatus GetTransitionStatusById(ISession session, Guid organizationId);

		/// <summary>
		/// Сохраняет признак IsHosted в организации по CrmId
		/// </summary>
		void SetIsHosted(ISession session, string crmId, bool isHosted);
	}

	/// <summary>
	/// «кладка с транзакци€ми организаций
	/// </summary>
	public interface IOrganizationTransactionRepository : IRepository<OrganizationTransaction>
	{
		/// <summary>
		/// ѕолучить транзакции по организации
		/// </summary>
		IList<OrganizationTransaction> GetByOrganization(ISession session, Guid organizationId);
	}
}
