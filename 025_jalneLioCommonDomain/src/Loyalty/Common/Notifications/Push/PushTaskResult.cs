namespace Loyalty.Common.Notifications.Push
{
    /// <summary>
    /// Result of a push send task.
    /// </summary>
    public enum PushTaskResult : byte
    {
        None = 0,
        PhoneError = 1
    }
}
