/*
 * Extends the revision repository for the DaldeZa LegalEntity, which the using alias fixes as the
 * meaning of that name in this file. It adds three kinds of query. Permission checks decide
 * whether a DaldeZaLoginEntry may work with an organization, network or legal entity under the
 * given DaldeZaPermissions. SimplifiedLegalEntity listings come by id, in full or by known
 * revision, and LegalEntityBalanceItem views can be filtered by search text and by SMS and
 * sales-point flags.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.BO.Sms;
using jalneLio.Service.Contracts.Data;
using NHibernate;
using LegalEntity = jalneLio.Domain.BO.DaldeZa.LegalEntity;

namespace jalneLio.Domain.DAL
{
    public interface ILegalEntityRepository : IRevisionRepository<LegalEntity>
    {
        IList<LegalEntity> GetAccessibleLegalEntitiesWithBalance(
            ISession session, DaldeZaLoginEntry loginEntry, DaldeZaPermissions permissions);

        /// <summary>
        /// Takes one Guid that may identify either an organization or a network, whereas
        /// CanWorkWithNetwork accepts only a network id.
        /// </summary>
        bool CanWorkWithOrganizationOrNetwork(
            ISession session, DaldeZaLoginEntry loginEntry, Guid organizationOrNetworkId, DaldeZaPermissions permission);

        bool CanWorkWithNetwork(
            ISession session, DaldeZaLoginEntry loginEntry, Guid networkId, DaldeZaPermissions permissions);

        bool CanUpdateLegalEntity(ISession session, DaldeZaLoginEntry loginEntry, Guid legalEntityId, DaldeZaPermissions permissions);

        IList<SimplifiedLegalEntity> GetSimplifiedLegalEntitiesByIds(ISession session, IList<Guid> legalEntityIds);

        IList<SimplifiedLegalEntity> GetAllSimplifiedLegalEntities(ISession session);

        /// <summary>
        /// Takes the highest revision the caller already knows, so a caller can fetch simplified
        /// records by revision rather than all of them.
        /// </summary>
        IList<SimplifiedLegalEntity> GetSimplifiedByMaxKnownRevision(ISession session, long revision);

        IList<LegalEntityBalanceItem> GetLegalEntitiesWithLowSmsBalance(ISession session);

        IList<LegalEntityBalanceItem> GetLegalEntityBalancesWithFilter(
            ISession session, string search, bool useCustomSms, bool lowSmsBalanceOnly, bool includeNoSalesPoint,
            bool useCustomProviderSettings);

        LegalEntityBalanceItem TryGetLegalEntityBalanceById(ISession session, Guid legalEntityId);

        /// <summary>
        /// Функция возвращает идентификаторы юр. лиц, привязанных к указанному кампании-сети
        /// и не привязанных к другом кампаниям-сетям и корпоративным сетям.
        /// </summary>
        /// <param name="session">SQL-сессия</param>
        /// <param name="organizationOrNetwork">Кампания-сеть</param>
        /// <returns>Список идентификаторов юр. лиц.</returns>
        IList<Guid> GetLegalEntitiesIdsBelongsToGivenCompanyOnly(ISession session, OrganizationOrNetwork organizationOrNetwork);
    }
}
