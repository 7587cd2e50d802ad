/*
 * Decimal counter owned by a user wallet, built from metric and update time, with all behaviour
 * inherited from AbstractCounter.
 */
using System;

namespace Quarimex.Pos.Domain.BO.Counter
{
    public class UserWalletCounterNum : AbstractCounter<decimal, UserWallet>
    {
        protected UserWalletCounterNum()
        {
        }


        public UserWalletCounterNum(UserWallet userWallet, CounterMetric metric, DateTime updateTime)
            : base(userWallet, metric, updateTime)
        {
        }
    }
}
