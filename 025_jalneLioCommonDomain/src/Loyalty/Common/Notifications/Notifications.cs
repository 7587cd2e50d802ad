namespace Loyalty.Common.Notifications
{
    /// <summary>
    /// Enums shared by the notification senders (SMS, push), used as Notifications.SendReason and
    /// Notifications.NotificationPriority.
    /// </summary>
    public static class Notifications
    {
        /// <summary>
        /// Why a notification is sent. Unknown is refused by the senders.
        /// </summary>
        public enum SendReason : byte
        {
            Unknown = 0,
            Subscription = 1,
            SmsSubscribe = 2,
            DeferredOrderConfirmed = 3
        }

        /// <summary>
        /// Order in which queued notifications are sent.
        /// </summary>
        public enum NotificationPriority : byte
        {
            Low = 0,
            Normal = 1
        }
    }
}
