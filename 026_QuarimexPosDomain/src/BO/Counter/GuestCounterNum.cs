/*
 * Decimal counter owned by a guest, built from metric and update time, adding nothing beyond
 * AbstractCounter.
 */
using System;

namespace Quarimex.Pos.Domain.BO.Counter
{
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
