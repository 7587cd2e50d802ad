using System;
using System.Diagnostics.CodeAnalysis;
using Quarimex.Pos.Domain.BO.Counter;
using Quarimex.Pos.Domain.Dal;
using jalneLio.Common.Domain.BO;
using jalneLio.Common.Enums;
using jalneLio.Common.Hibernate.DAL;
using NHibernate;

namespace Quarimex.Pos.Dal.Hibernate.GuestCounter
{
    /// <summary>
    /// Базовый репозиторий для счетчиков
    /// </summary>
    /// <typeparam name="TValue">Тип значения внутри счетчика: int или decimal</typeparam>
    /// <typeparam name="TParentEntity">Тип родительской сущности счетчика</typeparam>
    [SuppressMessage("Microsoft.Design", "CA1005:AvoidExcessiveParametersOnGenericTypes", Justification = "Generic is only external interface.")]
    public abstract class AbstractCounterRepository<TValue, TParentEntity> : Repository<AbstractCounter<TValue, TParentEntity>>, ICounterRepository<TValue, TParentEntity>
        where TValue : struct
        where TParentEntity : class
    {
        /// <summary>
        /// Удалить счетчики, относящиеся к родительской сущности
        /// </summary>
        /// <param name="parentEntityId">Id родительской сущности счетчика</param>
        public abstract void DeleteByParentEntity(ISession session, Guid parentEntityId);

        /// <summary>
        /// Получить счетчик
        /// </summary>
        /// <param name="parent">Сущность, которой принадлежит счетчик</param>
        /// <param name="metric">Метрика счетчика</param>
        protected abstract AbstractCounter<TValue, TParentEntity> GetCounterInternal(ISession session, TParentEntity parent, CounterMetric metric);

        /// <summary>
        /// Создать новый счетчик
        /// </summary>
        /// <param name="parent">Сущность, которой принадлежит счетчик</param>
        /// <param name="metric">Метрика счетчика.</param>
        /// <param name="updateTime">Время изменения</param>
        protected abstract AbstractCounter<TValue, TParentEntity> Create(TParentEntity parent, CounterMetric metric, DateTime updateTime);

        /// <summary>
        /// Получить родительскую сущность счетчика
        /// </summary>
        /// <param name="parentEntityId">Id родительской сущности счетчика</param>
        public abstract TParentEntity GetParentEntity(ISession session, Guid parentEntityId);

        /// <summary>
        /// Получить значение счетчика
        /// </summary>
        public TValue GetCounterValue(ISession session, TParentEntity parent, CounterMetric metric, CounterPeriod period)
        {
            // A missing counter reads as zero (default of TValue) for any period, without creating
            // a row.
            var existing = GetCounterInternal(session, parent, metric);
            if (existing == null)
                return default(TValue);
            return existing[period];
        }

        /// <summary>
        /// Создать или обновить значение счетчика
        /// </summary>
        /// <param name="updateTime">Время изменения</param>
        public void CreateOrUpdateCounterValue(ISession session, TParentEntity parent, CounterMetric metric, DateTime updateTime,
            TValue allTimeValue, TValue dayValue, TValue weekValue, TValue monthValue, TValue quarterValue, TValue yearValue,
            TValue weekBeginValue, TValue monthBeginValue, TValue custom0Value,
            TValue custom1Value, TValue custom2Value, TValue custom3Value, TValue custom4Value)
        {
            // One counter exists per parent and metric; a new one is created only when the lookup
            // finds none.
            var existing = GetCounterInternal(session, parent, metric);

            var isNew = existing == null;
            if (isNew)
                existing = Create(parent, metric, updateTime);

            // Every period value is overwritten on each call, so callers must pass all thirteen
            // values, not only the ones that changed.
            existing.UpdateTime = updateTime;

            existing.AllTimeValue = allTimeValue;
            existing.DayValue = dayValue;
            existing.WeekValue = weekValue;
            existing.MonthValue = monthValue;
            existing.QuarterValue = quarterValue;
            existing.YearValue = yearValue;

            existing.WeekBeginValue = weekBeginValue;
            existing.MonthBeginValue = monthBeginValue;

            existing.Custom0Value = custom0Value;
            existing.Custom1Value = custom1Value;
            existing.Custom2Value = custom2Value;
            existing.Custom3Value = custom3Value;
            existing.Custom4Value = custom4Value;

            // New counters are added and existing ones updated, so this call never makes a second
            // row for the same parent and metric.
            if (isNew)
            {
                Add(session, existing);
                return;
            }

            Update(session, existing);
        }
    }
}
