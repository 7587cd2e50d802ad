/*
 * Reads which channels a WalletNotificationType asks for, and works out the type from an optional
 * value and a send flag.
 */
namespace jalneLio.Common.Enums
{
    public static class WalletNotificationTypeExtensions
    {
        public static bool IsSendSms(this WalletNotificationType type)
        {
            // True only when every bit of SmsOnly is set, so any value that includes those bits
            // also counts; IsSendPush tests PushOnly the same way.
            return (type & WalletNotificationType.SmsOnly) == WalletNotificationType.SmsOnly;
        }

        public static bool IsSendPush(this WalletNotificationType type)
        {
            return (type & WalletNotificationType.PushOnly) == WalletNotificationType.PushOnly;
        }

        public static bool IsSendNotification(this WalletNotificationType type)
        {
            // Any value other than None counts, whatever its bits.
            return type != WalletNotificationType.None;
        }

        public static WalletNotificationType EvalWithSendCustomSms(
            this WalletNotificationType? notificationType,
            bool sendCustomSms)
        {
            // A given value takes priority over the flag; only when it is null does sendCustomSms
            // choose SmsOnly (true) or None (false).
            if (notificationType.HasValue)
            {
                return notificationType.Value;
            }

            return sendCustomSms ? WalletNotificationType.SmsOnly : WalletNotificationType.None;
        }

        public static WalletNotificationType EvalWithFlag(
            this WalletNotificationType notificationType,
            bool sendCustomSms)
        {
            // The flag acts as a gate: true keeps notificationType as it is, and false gives None.
            return sendCustomSms ? notificationType : WalletNotificationType.None;
        }
    }
}
