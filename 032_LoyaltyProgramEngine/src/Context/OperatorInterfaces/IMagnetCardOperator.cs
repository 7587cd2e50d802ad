using System;
using System.Collections.Generic;

namespace LoyaltyProgramEngine.Context.OperatorInterfaces
{
    public interface IMagnetCardOperator
    {
        /// <summary>
        /// Every magnet card of the guest. The list may be empty.
        /// </summary>
        IList<MagnetCard> GetMagnetCards(Guid guestId);
    }
}
