namespace jalneLio.Common.Enums.Notifications
{
    /// <summary>
    /// Канал, через который ушла нотификация, записанная в ExternalLogNotificationInfo
    /// (пуш по токену устройства, СМС на телефон или письмо на почту).
    /// </summary>
    public enum ExternalLogNotificationType
    {
        Push = 0,
        Sms = 1,
        Email = 2
    }
}
