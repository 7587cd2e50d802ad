/*
 * Contract for reporting an OfflineStatus, read through a supplied NHibernate session.
 */
using LoyaltyProgramEngine.Actions.Payment;
using NHibernate;
using jalneLio.Common.Web;

namespace Quarimex.Pos.Host
{
    public interface IOfflineStatusChecker
    {
        OfflineStatus GetOfflineStatus(ISession session);
    }
}
