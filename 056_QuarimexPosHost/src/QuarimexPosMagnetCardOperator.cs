/*
 * Gives the loyalty engine a guest's active magnetic cards, turning each domain card into the
 * engine's card type built from its track and number only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.OperatorInterfaces;
using NHibernate;

namespace Quarimex.Pos.Host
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
            return Domain.Repositories.MagnetCard.GetActiveCardsByGuest(this.session, guestId).Select(Convert).ToList();
        }

        /// <summary>
        /// Inside this class, the simple name Convert finds this method instead of System.Convert,
        /// so the Select call above binds to it.
        /// </summary>
        private static LoyaltyProgramEngine.Context.MagnetCard Convert(Domain.BO.MagnetCard card)
        {
            return new LoyaltyProgramEngine.Context.MagnetCard(card.Track, card.Number);
        }
    }
}
