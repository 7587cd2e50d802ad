namespace jalneLio.Service.Contracts.Api.Data.Notification
{
    /// <summary>
    /// Delivery state of a sent SMS. No caller names a member, so none is declared.
    /// </summary>
    public enum SmsSendingStatus
    {
    }
}
