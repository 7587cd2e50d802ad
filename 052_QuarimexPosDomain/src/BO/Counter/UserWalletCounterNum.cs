/*
 * Binds the generic period counter to a user wallet with decimal values. The protected constructor
 * leaves Parent, Metric and UpdateTime unset.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace Quarimex.Pos.Domain.BO.Counter
{
    /// <summary>
    /// Счетчик счета гостя
    /// </summary>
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
