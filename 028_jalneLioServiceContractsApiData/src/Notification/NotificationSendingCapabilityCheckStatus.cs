namespace jalneLio.Service.Contracts.Api.Data.Notification
{
    /// <summary>
    /// Result of checking whether notifications can be sent. No caller names a member, so none is
    /// declared.
    /// </summary>
    public enum NotificationSendingCapabilityCheckStatus
    {
    }
}
