using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace Quarimex.Pos.Domain.BO.Counter
{
    /// <summary>
    /// Настройки кастомных счетчиков лояльности (используются в делениях лояльности только по общему счетчику)
    /// </summary>
    public class CustomCounterSettings : BaseSyncedRevisionEntity
    {
        /// <summary>
        /// Parameterless constructor for NHibernate.
        /// </summary>
        protected CustomCounterSettings()
        {
        }

        /// <summary>
        /// Only the Custom0–Custom4 periods are accepted. Any other period throws.
        /// </summary>
        public CustomCounterSettings(Guid id, CounterReadiness readiness, CounterPeriod period, CustomCounterType counterType, Int32 value)
        {
            // The check relies on Custom0 through Custom4 being contiguous numeric values in
            // CounterPeriod.
            if ((Int32)period < (Int32)CounterPeriod.Custom0 || (Int32)period > (Int32)CounterPeriod.Custom4)
            {
                throw new ArgumentOutOfRangeException(nameof(period), period, null);
            }

            // A SlicePeriod counter needs a day count from 1 to 365 inclusive, so 0 or 366 throws.
            // Other counter types accept any Int32 value.
            if (counterType == CustomCounterType.SlicePeriod && (value < 1 || value > 365))
            {
                throw new ArgumentOutOfRangeException(nameof(value), value,
                    $"Period should be more than 0 and up to 365 days for counter of type '{counterType}'.");
            }

            Id = id;
            Readiness = readiness;
            Period = period;
            CounterType = counterType;
            Value = value;
        }

        #region Properties

        /// <summary>
        /// Период
        /// </summary>
        public virtual CounterPeriod Period { get; protected set; }

        /// <summary>
        /// Настройки готовности
        /// </summary>
        public virtual CounterReadiness Readiness { get; set; }

        /// <summary>
        /// Тип интервала (последний период или конкретное число дней)
        /// </summary>
        public virtual CustomCounterType CounterType { get; set; }

        /// <summary>
        /// Число дней счетчика
        /// </summary>
        public virtual Int32 Value { get; set; }

        #endregion
    }
}
