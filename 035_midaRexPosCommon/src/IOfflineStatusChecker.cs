/*
 * Reports an offline status computed within a supplied NHibernate session.
 */
using LoyaltyProgramEngine.Actions.Payment;
using NHibernate;

namespace midaRex.Pos.Common
{
   public interface IOfflineStatusChecker
    {
        OfflineStatus GetOfflineStatus(ISession session);
    }
}
