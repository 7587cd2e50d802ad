/*
 * Keeps one GuestLoyaltyCounter row per guest, holding a map from counter id to decimal value.
 * Reads find the row by the owning guest's id and return zero when either the row or the key is
 * missing. Writes go through GetOrCreateInternal, which loads the existing row or builds a new one
 * bound to the guest from Repositories.Guest. The values are then set on it, and Add or Update is
 * chosen by whether the row had to be built.
 */
using System;
using System.Collections.Generic;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO.Counter;
using Quarimex.Pos.Domain.Dal;
using jalneLio.Common;
using jalneLio.Common.Hibernate.DAL;
using NHibernate;
using NHibernate.Criterion;

namespace Quarimex.Pos.Dal.Hibernate
{
    internal class GuestLoyaltyCounterRepository : Repository<GuestLoyaltyCounter>, ILoyaltyCounterRepository<decimal>
    {
        /// <summary>
        /// Every lookup here shares this projection, so rows are matched on the guest's id rather
        /// than on the counter's own id.
        /// </summary>
        private static readonly IProjection ParentId =
            Projections.Property<GuestLoyaltyCounter>(c => c.Guest.Id);

        public decimal GetCounterValue(ISession session, Guid parentId, Guid counterId)
        {
            var counter = GetCounterInternal(session, parentId);
            if (counter == null)
            {
                // A guest with no counter row reads as zero for every metric, the same result as a
                // missing key below.
                return 0m;
            }

            return counter.MetricValues.GetValueOrDefault(counterId, decimal.Zero);
        }
        public void CreateOrUpdateCounterValue(ISession session, Guid guestId, Guid counterId, decimal newValue)
        {
            var (counter, isNew) = GetOrCreateInternal(session, guestId);

            counter.SetMetricValue(counterId, newValue);

            // A freshly built counter is not yet known to the session, so it must be added; an
            // existing row is updated in place.
            if (isNew)
            {
                Add(session, counter);
            }
            else
            {
                Update(session, counter);
            }
        }

        public void CreateOrUpdate(ISession session, Guid guestId, IReadOnlyDictionary<Guid, decimal> newValues)
        {
            var (counter, isNew) = GetOrCreateInternal(session, guestId);

            counter.SetMetricValues(newValues);

            if (isNew)
            {
                Add(session, counter);
            }
            else
            {
                Update(session, counter);
            }
        }

        /// <summary>
        /// Returns the guest's counter together with a flag telling whether it had to be built. The
        /// flag is taken before the new object is built, so it reflects what the query found.
        /// </summary>
        private (GuestLoyaltyCounter counter, bool isNew) GetOrCreateInternal(ISession session, Guid guestId)
        {
            var counter = GetCounterInternal(session, guestId);

            var isNew = counter == null;
            if (counter == null)
            {
                var guest = Repositories.Guest.GetById(session, guestId);
                counter = new GuestLoyaltyCounter(guest);
            }

            return (counter, isNew);
        }

        protected GuestLoyaltyCounter GetCounterInternal(ISession session, Guid guestId)
        {
            // SingleOrDefault allows at most one counter row per guest, and NHibernate throws if
            // the query returns more than one.
            return session
                .QueryOver<GuestLoyaltyCounter>()
                .Where(Restrictions.Eq(ParentId, guestId))
                .SingleOrDefault();
        }
    }
}
