/*
 * Holds a guest's loyalty metric values as non-negative decimals keyed by metric id.
 * SetMetricValue updates one key, SetMetricValues replaces the whole map with a copy, and
 * ValuesJson turns the map into a string and back through the ToJson/FromJson helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Counter
{
    /// <summary>
    /// Счетчики лояльности клиента.
    /// </summary>
    public class GuestLoyaltyCounter : BaseSyncedRevisionEntity
    {
        protected GuestLoyaltyCounter()
        {
        }

        public GuestLoyaltyCounter(Guest guest)
        {
            // Only this constructor creates the dictionary. The protected one leaves it null until
            // ValuesJson is set.
            this.metricValues = new Dictionary<Guid, Decimal>();

            Guest = guest;
        }

		#region Properties

		public virtual Guest Guest { get; set; }

        /// <summary>
        /// Значения для метрик загрузки гостя.
        /// </summary>
        public virtual IReadOnlyDictionary<Guid, Decimal> MetricValues => metricValues;

        #endregion

        #region Methods

        /// <summary>
        /// Установка значения для метрики загрузки.
        /// </summary>
        public virtual void SetMetricValue(Guid metricId, Decimal value)
        {
            // Zero is accepted. A negative value throws before the map changes, and an existing
            // key is overwritten.
            if (value < 0)
                throw new ArgumentOutOfRangeException(nameof(value), value, $"Attempt to add negative number into {nameof(GuestLoyaltyCounter)} value.");

            metricValues[metricId] = value;
        }

        /// <summary>
        /// Установка значения для нескольких метрик загрузки.
        /// </summary>
        public virtual void SetMetricValues(IReadOnlyDictionary<Guid, Decimal> values)
        {
            if (values == null)
                throw new ArgumentNullException(nameof(values));
            
            // The whole input is checked first, so one negative value leaves the stored map
            // untouched.
            if (values.Values.Any(x => x < 0))
            {
                throw new ArgumentOutOfRangeException(nameof(values), values.ToJson(), $"Attempt to add negative number into {nameof(GuestLoyaltyCounter)} value.");
            }

            // This replaces the map rather than merging into it: with {A:5, B:2} stored, passing
            // {A:7} leaves only {A:7}. Copying keeps later changes to the caller's dictionary out.
            metricValues = values.ToDictionary(x => x.Key, x => x.Value);
        }
        #endregion

        /// <summary>
        /// Для сохранения в ToJson
        /// </summary>
        protected virtual String ValuesJson
        {
            get => MetricValues.ToJson();
            // A null string gives an empty map instead of null.
            set => this.metricValues = value == null ? new Dictionary<Guid, Decimal>() : value.FromJson<Dictionary<Guid, Decimal>>();
        }

        private Dictionary<Guid, Decimal> metricValues;
    }
}
