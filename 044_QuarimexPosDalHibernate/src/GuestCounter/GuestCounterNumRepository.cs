/*
 * Stores per-guest decimal counters for the base counter repository, whose read and
 * create-or-update paths call GetCounterInternal to find the row for a guest and metric, then
 * Create to build a new one when none exists, then Add or Update.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO.Counter;
using Quarimex.Pos.Domain.BO;
using jalneLio.Common.Domain.BO;
using jalneLio.Common.Enums;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;

namespace Quarimex.Pos.Dal.Hibernate.GuestCounter
{
    [SuppressMessage("Microsoft.Design", "CA1812", Justification = "Filled in Spring")]
    public class GuestCounterNumRepository : AbstractCounterRepository<decimal, Guest>
    {
        /// <summary>
        /// Projections on the parent guest id and on the metric, built once per instance and reused
        /// by every lookup.
        /// </summary>
        private readonly IProjection guestIdProperty = Projections.Property<GuestCounterNum>(gcn => gcn.Parent.Id);
        private readonly IProjection metricProperty = Projections.Property<GuestCounterNum>(gcn => gcn.Metric);

        protected override AbstractCounter<decimal, Guest> GetCounterInternal(ISession session, Guest guest, CounterMetric metric)
        {
            // Matches on guest id and metric; no row yields null, which the base class turns into
            // a default value or a new counter.
            return session.QueryOver<GuestCounterNum>()
                .Where(Restrictions.Eq(guestIdProperty, guest.Id))
                .Where(Restrictions.Eq(metricProperty, metric))
                .SingleOrDefault();
        }

        public override void DeleteByParentEntity(ISession session, Guid parentEntityId)
        {
            var list = session.QueryOver<GuestCounterNum>().Where(cnt => cnt.Parent.Id == parentEntityId).List();
            foreach (var instance in list)
            {
                Remove(session, instance);
            }
        }

        protected override AbstractCounter<decimal, Guest> Create(Guest guest, CounterMetric metric, DateTime updateTime)
        {
            return new GuestCounterNum(guest, metric, updateTime);
        }

        public override Guest GetParentEntity(ISession session, Guid parentEntityId)
        {
            return Repositories.Guest.GetById(session, parentEntityId);
        }
    }
}
