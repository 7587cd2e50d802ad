/*
 * Wallet form of the second counter format. The wallet id and period values pass through
 * GuestCounterNum to the base, so ParentEntityId holds a user wallet id here. It adds no members,
 * and the data contract name "uwcn" marks it on the wire.
 */
using System;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Synchronize.Counters;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.CountersV2
{
    [DataContract(Name = "uwcn")]
    [MessagePackObject]
    public class UserWalletCounterNum : GuestCounterNum
    {
        public UserWalletCounterNum()
        {
        }

        public UserWalletCounterNum(Guid userWalletId, CounterMetric metric, DateTime updateTime,
            decimal allTimeValue, decimal dayValue, decimal weekValue, decimal monthValue, decimal quarterValue,
            decimal yearValue, decimal weekBeginValue, decimal monthBeginValue) : base(userWalletId,
                metric, updateTime, allTimeValue, dayValue, weekValue, monthValue, quarterValue, yearValue,
                weekBeginValue, monthBeginValue)
        {
        }
    }
}
