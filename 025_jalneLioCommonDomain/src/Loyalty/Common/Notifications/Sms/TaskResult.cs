namespace Loyalty.Common.Notifications.Sms
{
    /// <summary>
    /// Result of an SMS send task as the provider reports it.
    /// </summary>
    public enum TaskResult : byte
    {
        NotSent = 0
    }
}
