/*
 * Push and web-hook options: a custom flag, a subscription id and a text, with a shared disabled
 * DoNotSent instance.
 */
using System;
using Newtonsoft.Json;

namespace LoyaltyProgramEngine.Actions
{
    public partial class SendWebHookSettings
    {
        public const string UseCustomKey = "UseCustomPushKey";

        public const string SubscriptionIdKey = "SubscriptionId";

        public const string TextKey = "PushText";

        public static readonly SendWebHookSettings DoNotSent =
            new SendWebHookSettings
            {
                UseCustom = false,
                Text = null,
                SubscriptionId = null
            };

        public SendWebHookSettings()
            : this(null, null)
        {
        }

        /// <summary>
        /// Использовать ли кастомное сообщение с уведомлением.
        /// </summary>
        public bool UseCustom { get; set; }

        public Guid? SubscriptionId { get; set; }

        /// <summary>
        /// Текст сообщения.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Можно ли отправлять кастомный Push?
        /// </summary>
        public bool CanSendCustom
        {
            get
            {
                // Unlike the notification checks, this needs the UseCustom flag as well as a
                // non-empty text; SubscriptionId isn't checked.
                return UseCustom && !string.IsNullOrEmpty(Text);
            }
        }
    }
}
