/*
 * Notification options, namely a custom flag, a wallet notification type and a text, plus derived
 * checks for whether a custom SMS or push can be sent. The key constants name the matching
 * settings fields, and DoNotSent is a single shared disabled instance.
 */
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Properties;
using Newtonsoft.Json;

// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    public partial class SendNotificationsSettings
    {
        public const string UseCustomSmsKey = "UseCustomSms";
        public const string UseCustomNotificationKey = "UseCustomNotification";
        public const string SmsTextKey = "SmsText";
        public const string WalletNotificationTypeKey = "WalletNotificationType";

        /// <summary>
        /// Because this one object is shared by every caller that falls back to it, changing its
        /// properties affects all of them.
        /// </summary>
        public static readonly SendNotificationsSettings DoNotSent =
            new SendNotificationsSettings
            {
                UseCustomNotification = false,
                WalletNotificationType = WalletNotificationType.None,
                Text = null
            };

        /// <summary>
        /// Delegates to the two-argument constructor with nulls.
        /// </summary>
        public SendNotificationsSettings()
            : this(null, null)
        {
        }

        /// <summary>
        /// Использовать ли кастомное сообщение с уведомлением.
        /// </summary>
        public bool UseCustomNotification { get; set; }

        /// <summary>
        /// Тип уведомления.
        /// </summary>
        public WalletNotificationType WalletNotificationType { get; set; }

        /// <summary>
        /// Текст сообщения.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Можно ли отправлять кастомную смс?
        /// </summary>
        [JsonIgnore]
        public bool CanSendCustomSms
        {
            get
            {
                // Decided only by whether the type sends SMS and whether the text is non-empty;
                // UseCustomNotification plays no part.
                return WalletNotificationType.IsSendSms() && !string.IsNullOrEmpty(Text);
            }
        }

        /// <summary>
        /// Можно ли отправлять кастомный Push?
        /// </summary>
        [JsonIgnore]
        public bool CanSendCustomPush
        {
            get
            {
                // Same rule as for SMS, with the push check on the type.
                return WalletNotificationType.IsSendPush() && !string.IsNullOrEmpty(Text); 
            }
        }
    }
}
