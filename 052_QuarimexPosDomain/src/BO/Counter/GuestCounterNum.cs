/*
 * Binds the generic period counter to a guest with decimal values. The protected constructor
 * leaves Parent, Metric and UpdateTime unset.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace Quarimex.Pos.Domain.BO.Counter
{
    /// <summary>
    /// Счетчик гостя
    /// </summary>
    public class GuestCounterNum : AbstractCounter<decimal, Guest>
    {
        protected GuestCounterNum()
        {
        }

        public GuestCounterNum(Guest guest, CounterMetric metric, DateTime updateTime)
            : base(guest, metric, updateTime)
        {
        }
    }
}
