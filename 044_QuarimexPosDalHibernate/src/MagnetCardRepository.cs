/*
 * Finds magnetic cards and the guests that own them by track, number or guest id. Every query
 * starts from CreateQueryOver, which joins each card to its guest and keeps only cards whose guest
 * is not marked dirty. Track and number inputs pass through TrimGarbage before an exact
 * comparison. Several lookups also drop cards flagged as deleted, and the two track lookups can
 * include them on request. Results come back either as card entities or as GuestIdWithCard values
 * carrying the guest id, track and number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.Dal;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.DAL;
using NHibernate;
using NHibernate.Criterion;

namespace Quarimex.Pos.Dal.Hibernate
{
    public class MagnetCardRepository : SyncedEntityRepository<MagnetCard>, IMagnetCardRepository
    {
        private static readonly PropertyProjection TrackProperty = Projections.Property<MagnetCard>(mc => mc.Track);
        private static readonly PropertyProjection NumberProperty = Projections.Property<MagnetCard>(mc => mc.Number);
        private static readonly PropertyProjection GuestIdProperty = Projections.Property<MagnetCard>(mc => mc.Guest.Id);
        private static readonly PropertyProjection IsDeletedProperty =
            Projections.Property<MagnetCard>(mc => mc.IsDeleted);
        /// <summary>
        /// Reads the guest's IsDirty flag, which relies on the Guest join that CreateQueryOver
        /// adds.
        /// </summary>
        private static readonly PropertyProjection IsDirtyProperty =
            Projections.Property<MagnetCard>(mc => mc.Guest.IsDirty);

        public IList<MagnetCard> GetActiveCardsByTrack(
            ISession session,
            string cardTrack)
        {
            // The scanned track is normalised with TrimGarbage before the exact-match comparison.
            cardTrack = cardTrack.TrimGarbage();
            ICriterion criterion = new Conjunction()
                .Add(Restrictions.Eq(TrackProperty, cardTrack))
                .Add(Restrictions.Eq(IsDeletedProperty, false));
            return CreateQueryOver(session)
                .Where(criterion)
                .List();
        }

        public GuestIdWithCard TryGetGuestIdByTrack(
            ISession session,
            string cardTrack,
            bool includeDeleted = false)
        {
            cardTrack = cardTrack.TrimGarbage();
            ICriterion criterion = Restrictions.Eq(TrackProperty, cardTrack);
            // By default deleted cards are excluded; with includeDeleted the match is on the track
            // alone.
            if (!includeDeleted)
            {
                criterion = Restrictions.And(criterion, Restrictions.Eq(IsDeletedProperty, false));
            }

            // SingleOrDefault expects at most one matching card, so two cards with the same track
            // make NHibernate throw instead of picking one.
            var magnetCard = CreateQueryOver(session)
                .Where(criterion)
                .SingleOrDefault();
            return magnetCard is null ? null : new GuestIdWithCard(magnetCard.Guest.Id, magnetCard.Track, magnetCard.Number);
        }

        public Guid? TryGetGuestIdByTrackList(
            ISession session,
            string[] cardTracks,
            bool includeDeleted = false)
        {
            // A single track takes the single-card path and its SingleOrDefault rule instead of
            // the agreement check below.
            if (cardTracks.Length == 1)
            {
                var guestIdWithCard = TryGetGuestIdByTrack(session, cardTracks[0], includeDeleted);
                return guestIdWithCard?.GuestId;
            }

            cardTracks = cardTracks.Select(x => x.TrimGarbage()).ToArray();
            ICriterion criterion = Restrictions.In(TrackProperty, cardTracks.Cast<object>().ToArray());
            if (!includeDeleted)
            {
                criterion = Restrictions.And(criterion, Restrictions.Eq(IsDeletedProperty, false));
            }
            // Only the guest id of each matching card is projected, one entry per card.
            var magnetCardIds = CreateQueryOver(session)
                .Where(criterion)
                .Select(GuestIdProperty)
                .List<Guid>();
            if (magnetCardIds.Count == 0)
            {
                return null;
            }
            // A guest is returned only when all matched cards agree. For example, cards owned by
            // guests A and A give A, cards of A and B give null, and no match also gives null.
            var guestId = magnetCardIds.First();
            if (!magnetCardIds.All(x => x == guestId))
            {
                return null;
            }

            return guestId;
        }

        public IList<GuestIdWithCard> GetGuestIdsByNumber(ISession session, string cardNumber)
        {
            cardNumber = cardNumber.TrimGarbage();
            ICriterion criterion = Restrictions.Eq(NumberProperty, cardNumber);
            SimpleExpression is_deleted_prop_expression = Restrictions.Eq(IsDeletedProperty, false);
            criterion = Restrictions.And(criterion, is_deleted_prop_expression);
            // Every active card with this number becomes its own GuestIdWithCard entry, so one
            // number can yield several guests.
            return CreateQueryOver(session)
                .Where(criterion)
                .List()
                .Select(mc => new GuestIdWithCard(mc.Guest.Id, mc.Track, mc.Number))
                .ToList();
        }

        public IList<MagnetCard> GetActiveCardsByGuest(ISession session, Guid guestId)
        {
            return CreateQueryOver(session).Where(
                    Restrictions.And(
                        Restrictions.Eq(GuestIdProperty, guestId),
                        Restrictions.Eq(IsDeletedProperty, false)))
                .List();
        }

        public IList<MagnetCard> GetCardsForGuests(ISession session, Guid[] guestIds)
        {
            // Selects cards by guest id through HibernateUtil over the dirty-guest-filtered base
            // query. Unlike the lookups above, this one adds no deleted filter.
            return HibernateUtil.GetEntitiesByIds(CreateQueryOver(session), session, guestIds, mc => mc.Guest.Id, "GuestId");
        }

        /// <summary>
        /// Base query for every lookup in this class: it joins Guest under an alias and keeps only
        /// cards whose guest is not dirty.
        /// </summary>
        public override IQueryOver<MagnetCard, MagnetCard> CreateQueryOver(ISession session)
        {
            // This local exists only as the alias target for JoinAlias.
            Guest Guest = null;
            return session
                .QueryOver<MagnetCard>()
                .JoinAlias(mc => mc.Guest, () => Guest)
                .Where(Restrictions.Eq(IsDirtyProperty, false));
        }
    }
}
