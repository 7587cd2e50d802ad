using jalneLio.Domain.DAL.Notifications.Context;
using NHibernate;

namespace jalneLio.Domain.DAL.Notifications.Builders
{
    /// <summary>
    /// Queues a built notification into an open session without committing it. Returns false when
    /// the notification is declined.
    /// </summary>
    public interface INotificationsRouter
    {
        bool ApplyUncommitted(ISession session, INotification notification, INotificationsRouterContext context);

        bool ApplyUncommitted(ISession session, string transactionName, INotification notification, INotificationsRouterContext context);
    }
}
