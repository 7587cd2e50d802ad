/*
 * Decimal form of the generic guest counter. The guest id passed to the constructor becomes
 * ParentEntityId, and the public parameterless constructor lets serializers create instances.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Counters
{
    [DataContract(Name = "guestCounterNum")]
    public class GuestCounterNum : AbstractGuestCounter<decimal>
    {
        public GuestCounterNum()
        {
        }

        public GuestCounterNum(Guid mainServerGuestId, CounterMetric metric, CounterPeriod period, decimal value, DateTime updateTime) : base(mainServerGuestId, metric, period, value, updateTime)
        {
        }
    }
}
