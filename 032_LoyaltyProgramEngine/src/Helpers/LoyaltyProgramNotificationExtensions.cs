/*
 * Extension checks that read optional notification flags from ISendNotificationSettings. A
 * nullable flag counts only when it is explicitly true.
 */
using LoyaltyProgramEngine.Actions;

namespace LoyaltyProgramEngine.Helpers
{
    public static class LoyaltyProgramNotificationExtensions
    {
        public static bool CanSendCustomNotification(this ISendNotificationSettings notificationSettings)
        {
            var notifications = notificationSettings.Notifications;
            return notifications != null 
                   && (notifications.CanSendCustomSms == true || notifications.CanSendCustomPush == true);
        }

        public static bool CanSendCustomWebHook(this ISendNotificationSettings notificationSettings)
        {
            // A null Push gives null, which is not equal to true, so the result is false.
            return notificationSettings.Push?.CanSendCustom == true;
        }
    }
}
