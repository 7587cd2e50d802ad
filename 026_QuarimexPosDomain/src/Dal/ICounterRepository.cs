/*
 * Generic counter store over a value type and an owning entity type, matching counters such as
 * GuestCounterNum. A value is read for one metric and period, while a write supplies every period
 * at once.
 */
using System;

using NHibernate;

using jalneLio.Common.Domain.DAL;
using Quarimex.Pos.Domain.BO.Counter;

namespace Quarimex.Pos.Domain.Dal
{
    public interface ICounterRepository<TValue, TParentEntity>
        : IRepository<AbstractCounter<TValue, TParentEntity>>
    {
        TValue GetCounterValue(ISession session, TParentEntity parent, CounterMetric metric, CounterPeriod period);

        /// <summary>
        /// The value parameters follow CounterPeriod's order from AllTime to MonthBegin, one for
        /// each of the eight windows.
        /// </summary>
        void CreateOrUpdateCounterValue(ISession session, TParentEntity parent, CounterMetric metric, DateTime updateTime,
                                      TValue allTimeValue, TValue dayValue, TValue weekValue, TValue monthValue, TValue quarterValue,
                                      TValue yearValue, TValue weekBeginValue, TValue monthBeginValue);

        TParentEntity GetParentEntity(ISession session, Guid parentEntityId);

        void DeleteByParentEntity(ISession session, Guid parentEntityId);
    }
}
