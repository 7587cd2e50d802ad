namespace jalneLio.Domain.DAL.Notifications.Builders
{
    /// <summary>
    /// A built notification, ready to be routed to its sender.
    /// </summary>
    public interface INotification
    {
    }
}
