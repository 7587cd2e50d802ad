/*
 * Carries one guest counter reading as a data contract: the owning entity id, metric, period, a
 * value of generic type and the update time. Subclasses choose the value type; GuestCounterNum
 * fixes it to decimal.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace Quarimex.Server.Contracts.Data.Synchronize.Counters
{
    [DataContract(Name = "abstractGuestCounter")]
    public class AbstractGuestCounter<TValue>
    {
        /// <summary>
        /// Both constructors are protected, so only subclasses can create an instance. The private
        /// setters are filled by the full constructor or by deserialization.
        /// </summary>
        protected AbstractGuestCounter()
        {
        }

        protected AbstractGuestCounter(
            Guid parentEntityId, 
            CounterMetric metric, 
            CounterPeriod period,
            TValue value, 
            DateTime updateTime)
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

        [DataMember(Name = "value")]
        public virtual TValue Value { get; private set; }
        
        [DataMember(Name = "updateTime")]
        public virtual DateTime UpdateTime { get; private set; }
    }
}
