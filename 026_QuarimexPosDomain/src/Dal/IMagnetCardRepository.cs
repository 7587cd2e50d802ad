using System;
using System.Collections.Generic;

using NHibernate;

using jalneLio.Common.Domain.DAL;
using Quarimex.Pos.Domain.BO;

namespace Quarimex.Pos.Domain.Dal
{
    public interface IMagnetCardRepository : ISyncedRevisionedRepository<MagnetCard>, IReadonlyRepository<MagnetCard>
    {
        IList<MagnetCard> GetActiveCardsByTrack(ISession session, string cardTrack);

        /// <summary>
        /// includeDeleted defaults to false in both track lookups.
        /// </summary>
        GuestIdWithCard TryGetGuestIdByTrack(ISession session, string cardTrack, bool includeDeleted = false);

        /// <summary>
        /// Takes several tracks and gives one guest id, or null.
        /// </summary>
        Guid? TryGetGuestIdByTrackList(ISession session, string[] cardTracks, bool includeDeleted = false);

        IList<GuestIdWithCard> GetGuestIdsByNumber(ISession session, string cardNumber);

        IList<MagnetCard> GetActiveCardsByGuest(ISession session, Guid guestId);

        IList<MagnetCard> GetCardsForGuests(ISession session, Guid[] guestIds);
    }
}
