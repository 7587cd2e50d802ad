/*
 * Fixes the generic guest counter's value to decimal and adds public constructors; the guest id
 * passed in becomes the inherited ParentEntityId.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace Quarimex.Server.Contracts.Data.Synchronize.Counters
{
    [DataContract(Name = "guestCounterNum")]
    public class GuestCounterNum : AbstractGuestCounter<Decimal>
    {
        public GuestCounterNum()
        {
        }

        public GuestCounterNum(Guid mainServerGuestId, CounterMetric metric, CounterPeriod period, decimal value, DateTime updateTime) 
            : base(mainServerGuestId, metric, period, value, updateTime)
        {
            
        }
    }
}
