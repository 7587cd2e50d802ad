/*
 * Guest form of the second counter format. It adds no members and passes the guest id and all
 * eight period values straight to the base, where the id becomes ParentEntityId. The data contract
 * name "gcn" identifies it on the wire.
 */
using System;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Synchronize.Counters;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.CountersV2
{
    [DataContract(Name = "gcn")]
    [MessagePackObject]
    public class GuestCounterNum : AbstractGuestCounter
    {
        public GuestCounterNum()
        {
        }

        public GuestCounterNum(Guid mainServerGuestId, CounterMetric metric, DateTime updateTime,
            decimal allTimeValue, decimal dayValue, decimal weekValue, decimal monthValue, decimal quarterValue,
            decimal yearValue, decimal weekBeginValue, decimal monthBeginValue) : base(mainServerGuestId,
                metric, updateTime, allTimeValue, dayValue, weekValue, monthValue, quarterValue, yearValue,
                weekBeginValue, monthBeginValue)
        {
        }
    }
}
