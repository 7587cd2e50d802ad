/*
 * Flags that block push and SMS notifications, either all of them or one SMS category each.
 */
namespace jalneLio.Common
{
    public interface IBlockedNotificationFlags
    {
        bool BlockedPushNotificationsAll { get; set; }
        bool BlockedSmsNotificationsAll { get; set; }

        bool BlockedSmsNotificationsOther { get; set; }
        bool BlockedSmsNotificationsApi { get; set; }
        bool BlockedSmsNotificationsTransaction { get; set; }
        bool BlockedSmsNotificationsSubscription { get; set; }
        bool BlockedSmsNotificationsDelivery { get; set; }
    }
}
