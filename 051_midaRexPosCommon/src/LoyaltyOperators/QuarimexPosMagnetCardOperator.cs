/*
 * Gives the loyalty engine a guest's magnet cards. It loads the guest's active cards from the
 * database and converts each one into the engine's card type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarimex.Pos.Domain;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.OperatorInterfaces;
using NHibernate;

namespace midaRex.Pos.Common.LoyaltyOperators
{
    public class QuarimexPosMagnetCardOperator : IMagnetCardOperator
    {
        private readonly ISession session;

        public QuarimexPosMagnetCardOperator(ISession session)
        {
            this.session = session;
        }

        public IList<MagnetCard> GetMagnetCards(Guid guestId)
        {
            // The result is a new list, so callers can change it without affecting the repository
            // data.
            return Repositories.MagnetCard.GetActiveCardsByGuest(session, guestId).Select(Convert).ToList();
        }

        private static LoyaltyProgramEngine.Context.MagnetCard Convert(Quarimex.Pos.Domain.BO.MagnetCard card)
        {
            // The engine card carries only the track and the number.
            return new LoyaltyProgramEngine.Context.MagnetCard(card.Track, card.Number);
        }
    }

}
