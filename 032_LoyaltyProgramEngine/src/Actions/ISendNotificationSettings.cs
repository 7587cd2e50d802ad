/*
 * Groups notification settings and web hook (Push) settings for an action.
 */
namespace LoyaltyProgramEngine.Actions
{
    public interface ISendNotificationSettings
    {
        SendNotificationsSettings Notifications { get; set; }
        SendWebHookSettings Push { get; set; }
    }
}
