using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace Quarimex.Pos.Domain.BO.Counter
{
    /// <summary>
    /// Абстрактный класс для объявления счетчика
    /// </summary>
    /// <typeparam name="TValue"> Тип данных, хранимых в счетчике</typeparam>
    /// <typeparam name="TParentEntity"> Тип обьекта, к которому привязан счетчик</typeparam>
    public abstract class AbstractCounter<TValue, TParentEntity> : BaseSyncedRevisionEntity
    {
        /// <summary>
        /// Parameterless constructor for NHibernate.
        /// </summary>
        protected AbstractCounter()
        {
        }

        /// <summary>
        /// The period values are left at default(TValue), for example 0 for decimal, until they are
        /// set.
        /// </summary>
        protected AbstractCounter(TParentEntity parent, CounterMetric metric, DateTime updateTime)
        {
            Parent = parent;
            Metric = metric;
            UpdateTime = updateTime;
        }

        #region Propetries

        /// <summary>
        /// Родительский обьект
        /// </summary>
        public virtual TParentEntity Parent { get; set; }

        /// <summary>
        /// Метрика/система метрик
        /// </summary>
        public virtual CounterMetric Metric { get; set; }

        /// <summary>
        /// Счетчик за все время
        /// </summary>
        public virtual TValue AllTimeValue { get; set; }

        /// <summary>
        /// Счетчик за сегодня
        /// </summary>
        public virtual TValue DayValue { get; set; }

        /// <summary>
        /// Счетчик за текущую неделю
        /// </summary>
        public virtual TValue WeekValue { get; set; }

        /// <summary>
        /// Счетчик за текущий месяц
        /// </summary>
        public virtual TValue MonthValue { get; set; }

        /// <summary>
        /// Счетчик за текущий квартал
        /// </summary>
        public virtual TValue QuarterValue { get; set; }

        /// <summary>
        /// Счетчик за текущий год
        /// </summary>
        public virtual TValue YearValue { get; set; }

        /// <summary>
        /// Счетчик за текущую неделю c первого числа (с понедельника)
        /// </summary>
        public virtual TValue WeekBeginValue { get; set; }

        /// <summary>
        /// Счетчик за текущий месяц с первого числа
        /// </summary>
        public virtual TValue MonthBeginValue { get; set; }

        /// <summary>
        /// Счетчик за кастомный произвольный период 1
        /// </summary>
        public virtual TValue Custom0Value { get; set; }

        /// <summary>
        /// Счетчик за кастомный произвольный период 2
        /// </summary>
        public virtual TValue Custom1Value { get; set; }

        /// <summary>
        /// Счетчик за кастомный произвольный период 3
        /// </summary>
        public virtual TValue Custom2Value { get; set; }

        /// <summary>
        /// Счетчик за кастомный произвольный период 4
        /// </summary>
        public virtual TValue Custom3Value { get; set; }

        /// <summary>
        /// Счетчик за кастомный произвольный период 5
        /// </summary>
        public virtual TValue Custom4Value { get; set; }


        /// <summary>
        /// Maps a period to its stored column. For example, CounterPeriod.Week returns WeekValue.
        /// Any unlisted value throws ArgumentOutOfRangeException, so a new CounterPeriod member
        /// needs its own case and property.
        /// </summary>
        public virtual TValue this[CounterPeriod period]
        {
            get
            {
                // WeekBegin and MonthBegin are separate from Week and Month and must not be merged
                // with them.
                switch (period)
                {
                    case CounterPeriod.AllTime:
                        return AllTimeValue;
                    case CounterPeriod.Day:
                        return DayValue;
                    case CounterPeriod.Week:
                        return WeekValue;
                    case CounterPeriod.Month:
                        return MonthValue;
                    case CounterPeriod.Quarter:
                        return QuarterValue;
                    case CounterPeriod.Year:
                        return YearValue;
                    case CounterPeriod.WeekBegin:
                        return WeekBeginValue;
                    case CounterPeriod.MonthBegin:
                        return MonthBeginValue;
                    case CounterPeriod.Custom0:
                        return Custom0Value;
                    case CounterPeriod.Custom1:
                        return Custom1Value;
                    case CounterPeriod.Custom2:
                        return Custom2Value;
                    case CounterPeriod.Custom3:
                        return Custom3Value;
                    case CounterPeriod.Custom4:
                        return Custom4Value;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(period), period, null);
                }
            }
        }

        /// <summary>
        /// Время последнего обновления счетчика
        /// </summary>
        public virtual DateTime UpdateTime { get; set; }

        #endregion
    }
}
