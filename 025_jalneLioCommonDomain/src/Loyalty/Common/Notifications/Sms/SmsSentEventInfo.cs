namespace Loyalty.Common.Notifications.Sms
{
    /// <summary>
    /// Delivery state of a sent SMS.
    /// </summary>
    public class SmsSentEventInfo
    {
    }
}
