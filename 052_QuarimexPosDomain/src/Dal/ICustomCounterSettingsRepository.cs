using System;
using Quarimex.Pos.Domain.BO.Counter;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using NHibernate;

namespace Quarimex.Pos.Domain.Dal
{
    /// <summary>
    /// Репозиторий для настроек кастомных счетчиков
    /// </summary>
    public interface ICustomCounterSettingsRepository : IRepository<CustomCounterSettings, Guid>
    {
        /// <summary>
		/// Проверка готовности для рассчетного счетчика с кастомным периодом
		/// </summary>
		/// <param name="session">Сессия</param>
		/// <param name="period">Период</param>
		Boolean IsCounterReady(ISession session, CounterPeriod period);

		/// <summary>
		/// Получение числового значения
		/// </summary>
		/// <param name="session">Сессия</param>
		/// <param name="period">Период</param>
		Int32 GetValue(ISession session, CounterPeriod period);
	 }
}
