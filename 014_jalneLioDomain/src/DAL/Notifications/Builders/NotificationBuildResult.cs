namespace jalneLio.Domain.DAL.Notifications.Builders
{
    /// <summary>
    /// Outcome of building a notification.
    /// </summary>
    public enum NotificationBuildResult
    {
        Success = 0,
        Skipped = 1,
        Error = 2
    }
}
