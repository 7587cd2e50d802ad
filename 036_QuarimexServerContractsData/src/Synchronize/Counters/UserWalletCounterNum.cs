/*
 * Reuses the decimal guest counter for user wallets. The wallet id goes through GuestCounterNum
 * into ParentEntityId, and on the wire the data contract name distinguishes it.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Counters
{
    [DataContract(Name = "userWalletCounterNum")]
    public class UserWalletCounterNum : GuestCounterNum
    {
        public UserWalletCounterNum()
        {
        }

        public UserWalletCounterNum(Guid userWalletId, CounterMetric metric, CounterPeriod period, decimal value, DateTime updateTime) : base(userWalletId, metric, period, value, updateTime)
        {
        }
    }
}
