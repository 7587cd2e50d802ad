using System;
using System.Collections.Generic;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO;
using jalneLio.Service.Contracts.Data;
using NHibernate;

namespace jalneLio.Domain.DAL.Counter
{
	/// <summary>
	/// Репозиторий с функциями для внутреннего сервиса консистентности данных
	/// </summary>
	public interface IConsistencyCheckRepository
	{
		/// <summary>
		/// Поиск некорректных значений счетчиков
		/// </summary>
		/// <param name="session">NHibernate сессия</param>
		/// <returns>Список некорректных значений счетчиков</returns>
		CorruptedCountersContainer GetCorruptedCounters(ISession session);

		/// <summary>
		/// Поиск некорректных сумм балансов гостей и кошельков организации
		/// </summary>
		/// <param name="session">NHIbernate сессия</param>
		/// <param name="lastCalculatedDate">Дата последнего расчета</param>
		/// <param name="organizationOrNetwork">Организация или сеть</param>
		/// <returns>Информация о некорректных кошельках</returns>
		CorruptedWalletInfo GetCorruptedWallets(ISession session, DateTimeOffset lastCalculatedDate, OrganizationOrNetwork organizationOrNetwork);
	    
	    /// <summary>
	    /// Get data integrity issues within passes in wallets
	    /// </summary>
	    /// <param name="session">NHibernate session</param>
	    /// <returns>List of corrupted references</returns>
        CorruptedReferenceIntegrityContainer GetCorruptedReferences(ISession session);

        /// <summary>
        /// Получить разыменованные ссылки справочников на организацию или сеть, у которых отсутствует организация или сеть
        /// </summary>
        /// <param name="session">Сессия NHibernate</param>
        /// <returns>Список сущностей с разыменованной ссылкой на организацию или сеть</returns>
        IList<CorruptedReferenceIntegrityInfo> GetCorruptedOrganizationNetworkLinkedEntities(ISession session);
    }
}
