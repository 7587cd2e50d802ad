/*
 * Bundles the parameters of one counter recalculation: the date range, the last recalculation
 * time, the entity types, the period, the company, the batch position and the update mode.
 */
using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO;

namespace jalneLio.Domain.DAL.Counter
{
    public class RecalculationInfo
    {
        public RecalculationInfo(DateTimeOffset minDate, DateTimeOffset maxDate, DateTimeOffset lastRecalculate,Type[] types,CounterPeriod period,Company company, BatchByDateAndId batchInfo, CounterValueUpdateMode counterValueUpdateMode)
        {
            MinDate = minDate;
            MaxDate = maxDate;
            LastRecalculate = lastRecalculate;
            Types = types;
            RecalculatePeriod = period;
            Company = company;
            BatchInfo = batchInfo;
            CounterValueUpdateMode = counterValueUpdateMode;
        }

        public DateTimeOffset MinDate { get; }
        public DateTimeOffset MaxDate { get; }

        public DateTimeOffset LastRecalculate { get; }
        /// <summary>
        /// BatchInfo is the only settable property, so the batch position can be advanced on the
        /// same instance while everything else stays fixed.
        /// </summary>
        public BatchByDateAndId BatchInfo { get; set; }

        public CounterValueUpdateMode CounterValueUpdateMode { get; }

        /// <summary>
        /// The array is kept by reference, so any later change the caller makes to it shows through
        /// here.
        /// </summary>
        public Type[] Types { get; }
        public CounterPeriod RecalculatePeriod { get; }
        public Company Company { get; }
    }
}
