/*
 * Stores and reads counter rows that belong to a parent entity, through NHibernate. The generic
 * base class finds one counter by parent and metric and returns the value for a requested period,
 * or the type's default when no row exists. It also writes all period values in one call,
 * inserting a new row when none exists and updating the existing one otherwise. Subclasses supply
 * the lookup query, the entity constructor, parent loading and bulk deletion. The guest
 * implementation matches rows on parent id and metric.
 */
using System;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Counter;

using jalneLio.Common.Hibernate.DAL;

using NHibernate;
using NHibernate.Criterion;

namespace Quarimex.Pos.Dal.Hibernate.GuestCounter
{
    public abstract class AbstractCounterRepository<TValue, TParentEntity> : Repository<AbstractCounter<TValue, TParentEntity>>,
        Domain.Dal.ICounterRepository<TValue, TParentEntity>
    {
        /// <summary>
        /// A missing row reads as default(TValue), which is zero for decimal, so callers cannot
        /// tell an absent counter from a zero one. When the row exists, the counter's indexer
        /// selects the period value.
        /// </summary>
        public TValue GetCounterValue(ISession session, TParentEntity parent, CounterMetric metric, CounterPeriod period)
        {
            var c = GetCounterInternal(session, parent, metric);
            if (c == null)
            {
                return default(TValue);
            }
            return c[period];
        }

        public abstract void DeleteByParentEntity(ISession session, Guid parentEntityId);

        protected abstract AbstractCounter<TValue, TParentEntity> GetCounterInternal(ISession session, TParentEntity parent, CounterMetric metric);

        public void CreateOrUpdateCounterValue(ISession session, TParentEntity parent, CounterMetric metric,
            DateTime updateTime, TValue allTimeValue, TValue dayValue, TValue weekValue, TValue monthValue, TValue quarterValue,
            TValue yearValue, TValue weekBeginValue, TValue monthBeginValue)
        {
            var c = GetCounterInternal(session, parent, metric);
            // isNew must be captured before Create replaces the null. Afterwards c is never null,
            // and the branch below could not tell an insert from an update.
            var isNew = c == null;
            if (c == null)
            {
                c = Create(parent, metric, updateTime);
            }
            
            c.UpdateTime = updateTime;
            c.AllTimeValue = allTimeValue;
            c.DayValue = dayValue;
            c.WeekValue = weekValue;
            c.MonthValue = monthValue;
            c.QuarterValue = quarterValue;
            c.YearValue = yearValue;
            c.WeekBeginValue = weekBeginValue;
            c.MonthBeginValue = monthBeginValue;

            if (isNew)
            {
                Add(session, c);
            }
            else
            {
                Update(session, c);
            }
        }

        protected abstract AbstractCounter<TValue, TParentEntity> Create(TParentEntity parent, CounterMetric metric, DateTime updateTime);
        public abstract TParentEntity GetParentEntity(ISession session, Guid parentEntityId);
    }

    public class GuestCounterNumRepository : AbstractCounterRepository<decimal, Guest>
    {
        protected override AbstractCounter<decimal, Guest> GetCounterInternal(ISession session, Guest guest, CounterMetric metric)
        {
            // SingleOrDefault returns null when no row matches. NHibernate throws if more than one
            // row matches, so each parent and metric pair must be unique.
            return session.QueryOver<GuestCounterNum>()
                .Where(Restrictions.Eq(guestIdProperty, guest.Id))
                .Where(Restrictions.Eq(metricProperty, metric))
                .SingleOrDefault();
        }

        public override void DeleteByParentEntity(ISession session, Guid parentEntityId)
        {
            // Removes every counter row of the parent, across all metrics, with one Remove call
            // per row.
            var gcns = session.QueryOver<GuestCounterNum>().Where(cnt => cnt.Parent.Id == parentEntityId).List();
            foreach (var guestCounterNum in gcns)
            {
                Remove(session, guestCounterNum);
            }
        }

        protected override AbstractCounter<decimal, Guest> Create(Guest guest, CounterMetric metric, DateTime updateTime)
        {
            return new GuestCounterNum(guest, metric, updateTime);
        }

        public override Guest GetParentEntity(ISession session, Guid parentEntityId)
        {
            return Quarimex.Pos.Domain.Repositories.Guest.GetById(session, parentEntityId);
        }

        /// <summary>
        /// Both projections are built once per repository instance and reused by each lookup in
        /// GetCounterInternal.
        /// </summary>
        private readonly IProjection guestIdProperty = Projections.Property<GuestCounterNum>(gcn => gcn.Parent.Id);
        private readonly IProjection metricProperty = Projections.Property<GuestCounterNum>(gcn => gcn.Metric);
    }
}
