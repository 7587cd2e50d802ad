namespace jalneLio.Domain.DAL.Notifications.Context
{
    /// <summary>
    /// State a notifications router shares between the notifications it queues in one operation.
    /// </summary>
    public interface INotificationsRouterContext
    {
    }
}
