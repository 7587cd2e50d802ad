/*
 * Looks up magnetic cards by track, number or owning guest and returns either the cards or the
 * owning guest ids. Every query starts from CreateQueryOver, which joins each card to its guest
 * and drops cards whose guest is dirty. Deleted cards are excluded unless includeDeleted is set.
 * GetActiveCardsByGuest always excludes them.
 */
namespace Quarimex.Pos.Dal.Hibernate
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Quarimex.Pos.Domain.BO;
	using Quarimex.Pos.Domain.Dal;
	using jalneLio.Common.Domain.BO.DB;
	using jalneLio.Common.Hibernate;
	using jalneLio.Common.Hibernate.DAL;
	using NHibernate;
	using NHibernate.Criterion;

	public class MagnetCardRepository : SyncedEntityRepository<MagnetCard>, IMagnetCardRepository
	{
		#region Constants and Fields

		private static readonly PropertyProjection TrackProperty = Projections.Property<MagnetCard>(mc => mc.Track);
		private static readonly PropertyProjection NumberProperty = Projections.Property<MagnetCard>(mc => mc.Number);
		private static readonly PropertyProjection GuestIdProperty = Projections.Property<MagnetCard>(mc => mc.Guest.Id);
		private static readonly PropertyProjection IsDeletedProperty = Projections.Property<MagnetCard>(mc => mc.IsDeleted);

		/// <summary>
		/// Refers to the joined guest's IsDirty, so it resolves only against queries that join the
		/// guest under the alias named Guest.
		/// </summary>
		private static readonly PropertyProjection IsDirtyProperty = Projections.Property<MagnetCard>(mc => mc.Guest.IsDirty);

		#endregion

		#region Public Methods

		public GuestIdWithCard TryGetGuestIdByTrack(ISession session, string cardTrack, bool includeDeleted = false)
		{
			ICriterion byTrack = Restrictions.Eq(TrackProperty, cardTrack);
			if (!includeDeleted)
			{
				ICriterion notDeleted = Restrictions.Eq(IsDeletedProperty, false);
				byTrack = Restrictions.And(byTrack, notDeleted);
			}
			// SingleOrDefault throws if more than one card matches the track.
			MagnetCard existingCard = CreateQueryOver(session).Where(byTrack).SingleOrDefault();
			if (existingCard != null)
			{
				return new GuestIdWithCard(existingCard.Guest.Id, existingCard.Track, existingCard.Number);
			}
			return null;
		}

		public Guid? TryGetGuestIdByTrackList(ISession session, string[] cardTracks, bool includeDeleted = false)
		{
			// One track reuses the single-track lookup. Several tracks are queried with one IN
			// list.
			if (cardTracks.Length == 1)
			{
				var guestIdWithCard = this.TryGetGuestIdByTrack(session, cardTracks[0], includeDeleted);
				return guestIdWithCard == null ? (Guid?)null : guestIdWithCard.GuestId;
			}
			else
			{
				ICriterion byTrack = Restrictions.In(TrackProperty, cardTracks.Cast<object>().ToArray());
				if (!includeDeleted)
				{
					ICriterion notDeleted = Restrictions.Eq(IsDeletedProperty, false);
					byTrack = Restrictions.And(byTrack, notDeleted);
				}
				IList<Guid> existingCardsGuestIds =
					CreateQueryOver(session).Where(byTrack).Select(GuestIdProperty).List<Guid>();
				if (existingCardsGuestIds.Count == 0)
				{
					return null;
				}
				Guid firstCardGuestId = existingCardsGuestIds.First();
				// A guest id is returned only when every matched card belongs to the same guest.
				// For example, tracks A and B both on guest G yield G, but A on G and B on H yield
				// null.
				if (existingCardsGuestIds.All(x => x == firstCardGuestId))
				{
					return firstCardGuestId;
				}
				return null;
			}
		}

		public IList<GuestIdWithCard> GetGuestIdsByNumber(ISession session, string cardNumber, bool includeDeleted = false)
		{
			ICriterion byNumber = Restrictions.Eq(NumberProperty, cardNumber);
			if (!includeDeleted)
			{
				ICriterion notDeleted = Restrictions.Eq(IsDeletedProperty, false);
				byNumber = Restrictions.And(byNumber, notDeleted);
			}
			IList<MagnetCard> existingCards = CreateQueryOver(session).Where(byNumber).List();
			// Several cards can share a number, so every match is returned as guest id plus track
			// and number.
			return existingCards.Select(mc => new GuestIdWithCard(mc.Guest.Id, mc.Track, mc.Number)).ToList();
		}

		public IList<MagnetCard> GetActiveCardsByGuest(ISession session, Guid guestId)
		{
			var criteria = Restrictions.And(Restrictions.Eq(GuestIdProperty, guestId), Restrictions.Eq(IsDeletedProperty, false));
			return CreateQueryOver(session).Where(criteria).List();
		}

		public IList<MagnetCard> GetCardsForGuests(ISession session, Guid[] guestIds)
		{
			// The HashSet drops repeated guest ids before the lookup.
			ISet<Guid> guestIdsSet = new HashSet<Guid>(guestIds);
			return CreateQueryOver(session).GetEntitiesByIdSet(session, guestIdsSet, e => e.Guest.Id, "GuestId");
		}

		#endregion

		#region Methods

		public override IQueryOver<MagnetCard, MagnetCard> CreateQueryOver(ISession session)
		{
			Guest Guest = null;
			// The alias is taken from the local variable's name, Guest, which is what makes the
			// path Guest.IsDirty in IsDirtyProperty resolve. Renaming this variable would break
			// that filter.
			return session.QueryOver<MagnetCard>().JoinAlias(mc => mc.Guest, () => Guest).Where(Restrictions.Eq(IsDirtyProperty, false));
		}

		#endregion
	}
}
