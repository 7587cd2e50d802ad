using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Counter;
using NHibernate;

namespace jalneLio.Domain.DAL.Counter
{
	/// <summary>
	/// Репозиторий для перерасчета счетчиков за определенную дату
	/// </summary>
	public interface ICounterRecalculateRepository : IRepository<CounterRecalculate>
	{
		/// <summary>
		/// Пытается получить сущность перерасчета для указанной компании.
		/// </summary>
		/// <param name="session">Текущая сессия.</param>
		/// <param name="companyId">Ид-р компании</param>
		/// <returns>Сущность перерасчета, null, если не найдена.</returns>
		CounterRecalculate TryGet(ISession session, short companyId);

        /// <summary>
		/// Получить настройки перерасчета для указанной компании
		/// </summary>
		/// <param name="session">Сессия БД</param>
		/// <param name="companyId">ID компании</param>
		/// <returns>Сущность перерасчета</returns>
        CounterRecalculate GetByCompany(ISession session, short companyId);

        /// <summary>
        /// Получить настройки перерасчета для указанных компаний
        /// </summary>
        /// <param name="session">Сессия БД</param>
        /// <param name="companyIds">Ид-ры компаний</param>
        /// <returns>Список сущностей перерасчета</returns>
        IList<CounterRecalculate> GetByCompanies(ISession session, IReadOnlyCollection<short> companyIds);

		/// <summary>
		/// Получить список ID орг-ий (и сетей) для указанной компании с датой последнего расчета счетчиков
		/// </summary>
		/// <param name="session">Текущая сессия</param>
		/// <param name="date">Дата</param>
		/// <param name="companyIds">Ид-ры компаний</param>
		/// <returns>Словарь, где ключ - ID организации или сети, а значение - дата последних расчетов в них счетчиков</returns>
		Dictionary<Guid, DateTimeOffset?> GetOrganizationOrNetworkIdsCalculatedBeforeOrNever(ISession session, DateTimeOffset date, IReadOnlyCollection<short> companyIds);

        /// <summary>
        /// Обновляет состояние перерасчета для указанной компании
        /// </summary>
        /// <param name="session">Сессия БД</param>
        /// <param name="newTime">Новое время</param>
        /// <param name="company">Компания</param>
        /// <param name="lastTryTime">Последняя попытка перерасчета</param>
        /// <param name="recalculateStatus">Статус в котором находиться перерасчет</param>
        /// <param name="whenCompleted">Дата и время после выполнения перерасчета</param>
        /// <param name="lastGuestWhenCreated">Последний созданный гость во время перерасчета</param>
        /// <param name="lastSliId">Последний идентификатор обработанного гостя перерасчета</param>
        void Update(ISession session, Company company, DateTimeOffset newTime, DateTimeOffset lastTryTime, CounterRecalculateStatus recalculateStatus, DateTimeOffset? whenCompleted,
            DateTime? lastGuestWhenCreated = null, Guid? lastSliId = null);

        /// <summary>
        /// Удаляет компанию из настроек Перерасчета
        /// </summary>
        /// <param name="session">Текущая сессия</param>
        /// <param name="companyId">Ид-р компании</param>
        void Remove(ISession session, short companyId);
    }
}
