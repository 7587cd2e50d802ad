/*
 * Counter value tied to a user wallet and built on GuestCounterNum; its constructor passes the
 * wallet id as the base constructor's first argument, with metric, period, value and update time
 * following unchanged.
 */
using jalneLio.Common.Enums;

namespace Quarimex.Server.Contracts.Data.Synchronize.Counters
{
    [System.Runtime.Serialization.DataContract(Name = "userWalletCounterNum")]
    public class UserWalletCounterNum : GuestCounterNum 
    {
        //needed by biz DataContractSerializer deserialization
        public UserWalletCounterNum()
        {
        }

        public UserWalletCounterNum(System.Guid userWalletId, CounterMetric metric, CounterPeriod period, decimal value, System.DateTime updateTime)
            : base(userWalletId, metric, period, value, updateTime)
        {
        }
    }
}
