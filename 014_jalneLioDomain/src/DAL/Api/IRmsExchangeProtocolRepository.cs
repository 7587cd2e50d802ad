using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.RmsExchange;
using NHibernate;

namespace jalneLio.Domain.DAL.Api
{
    /// <summary>
    /// Репозиторий протоколов взаимодействия с RMS
    /// </summary>
    public interface IRmsExchangeProtocolRepository : IRevisionRepository<RmsExchangeProtocol>
    {
        /// <summary>
        /// Получить протоколы для указанной организации (включая не активные).
        /// </summary>
        /// <param name="session">Сессия БД.</param>
        /// <param name="organizationId">Идентификатор организации.</param>
        /// <returns>Протоколы для указанной организации.</returns>
        IList<RmsExchangeProtocol> GetByOrganization(ISession session, Guid organizationId);

        /// <summary>
        /// Получить признак того факта, что для указанной организации и типа протокола указанная версия является поддерживаемой.
        /// </summary>
        /// <param name="session">Сессия БД.</param>
        /// <param name="organization">Организация.</param>
        /// <param name="exchangeType">Тип протокола.</param>
        /// <param name="protocolVersion">Версия протокола.</param>
        /// <returns>Признак того факта, что для указанной организации и типа протокола указанная версия является поддерживаемой.</returns>
        bool IsProtocolSupported(ISession session, Organization organization, RmsExchangeType exchangeType, Enum protocolVersion);

        /// <summary>
        /// Получить признак того факта, что для указанной организации и типа протокола указанная версия является поддерживаемой.
        /// </summary>
        /// <param name="session">Сессия БД.</param>
        /// <param name="organizationId">Идентификатор организации.</param>
        /// <param name="exchangeType">Тип протокола.</param>
        /// <param name="protocolVersion">Версия протокола.</param>
        /// <returns>Признак того факта, что для указанной организации и типа протокола указанная версия является поддерживаемой.</returns>
        bool IsProtocolSupported(ISession session, Guid organizationId, RmsExchangeType exchangeType, Enum protocolVersion);

        /// <summary>
        /// Обновить информацию о протоколах по указанной организации.
        /// </summary>
        /// <param name="session">Текущая сессия.</param>
        /// <param name="organization">Организация, для которой обновляется информация.</param>
        /// <param name="toAdd">Протоколы для добавления.</param>
        /// <param name="toUpdate">Протоколы для обновления.</param>
        /// <param name="toDelete">Протоколы для удаления.</param>
        void UpdateProtocolVersions(ISession session, Organization organization, List<RmsExchangeProtocol> toAdd, List<RmsExchangeProtocol> toUpdate, List<RmsExchangeProtocol> toDelete);

        /// <summary>
        /// Получить список протоколов с ревизией больше заданного значения
        /// </summary>
        /// <param name="session">Текущая сессия.</param>
        /// <param name="maxKnownRevision">Максимальная известная ревизия.</param>
        /// <returns>Список протоколов.</returns>
        IList<RmsExchangeProtocolInfo> GetByMaxKnownRevisionOptimized(ISession session, long maxKnownRevision);
    }
}
