using System;
using Quarimex.Pos.Domain.BO.Counter;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using NHibernate;

namespace Quarimex.Pos.Domain.Dal
{
    /// <summary>
    /// Репозиторий для счетчиков (Счетчик гостя, Счетчик счета гостя и т.д.)
    /// </summary>
    /// <typeparam name="TValue"> Тип данных, хранимых в счетчике</typeparam>
    /// <typeparam name="TParentEntity"> Тип обьекта, к которому привязан счетчик</typeparam>
    public interface ICounterRepository<TValue, TParentEntity> : IRepository<AbstractCounter<TValue, TParentEntity>, Guid>
    {
        /// <summary>
        /// Получить значение счетчика
        /// </summary>
        /// <param name="session">Сессия</param>
        /// <param name="parent">Родительский обьект</param>
        /// <param name="metric">Метрика, или система метрик</param>
        /// <param name="period">Период счетчика</param>
        /// <returns>Значение счетчика</returns>
        TValue GetCounterValue(ISession session, TParentEntity parent, CounterMetric metric,  CounterPeriod period);

        /// <summary>
        /// Writes all thirteen period values at once, creating the counter if it does not exist.
        /// The arguments follow the CounterPeriod order: all-time, day, week, month, quarter, year,
        /// week-begin, month-begin, then Custom0–Custom4.
        /// </summary>
        void CreateOrUpdateCounterValue(ISession session, TParentEntity parent, CounterMetric metric, DateTime updateTime,
            TValue allTimeValue,
            TValue dayValue,
            TValue weekValue,
            TValue monthValue,
            TValue quarterValue,
            TValue yearValue,
            TValue weekBeginValue,
            TValue monthBeginValue,
            TValue custom0Value,
            TValue custom1Value,
            TValue custom2Value,
            TValue custom3Value,
            TValue custom4Value
            );

        /// <summary>
        /// Loads the entity a counter is attached to.
        /// </summary>
        TParentEntity GetParentEntity(ISession session, Guid parentEntityId);

        /// <summary>
        /// Deletes every counter belonging to the parent with that id.
        /// </summary>
        void DeleteByParentEntity(ISession session, Guid parentEntityId);

    }
}
