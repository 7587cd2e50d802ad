/*
 * Generic base for per-period guest counters, where each instance holds one metric value for one
 * period of a parent entity, stamped with an update time. Both constructors are protected, so
 * instances come from subclasses or deserialization.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Counters
{
    [DataContract(Name = "abstractGuestCounter"), SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402",
        Justification = "Намеренно размещаем два класса в одном месте.")]
    public class AbstractGuestCounter<TValue>
    {
        protected AbstractGuestCounter()
        {
        }

        protected AbstractGuestCounter(Guid parentEntityId, CounterMetric metric, CounterPeriod period, TValue value, DateTime updateTime)
        {
            ParentEntityId = parentEntityId;
            Metric = metric;
            Period = period;
            Value = value;
            UpdateTime = updateTime;
        }

        [DataMember(Name = "parentEntityId")]
        public Guid ParentEntityId { get; private set; }

        [DataMember(Name = "metric")]
        public virtual CounterMetric Metric { get; private set; }

        [DataMember(Name = "period")]
        public virtual CounterPeriod Period { get; private set; }

        /// <summary>
        /// The type is chosen by the subclass; GuestCounterNum uses decimal.
        /// </summary>
        [DataMember(Name = "value")]
        public virtual TValue Value { get; private set; }

        [DataMember(Name = "updateTime")]
        public virtual DateTime UpdateTime { get; private set; }
    }
}
