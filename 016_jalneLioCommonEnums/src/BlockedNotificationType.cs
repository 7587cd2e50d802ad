/*
 * Flags for the notifications a guest has blocked: the low byte holds push kinds and the second
 * byte holds SMS kinds, so the two groups never share a bit.
 */
using System;

namespace jalneLio.Common.Enums
{
    [Flags]
    public enum BlockedNotificationType
    {
        None = 0,
        PushAll = 0xFF,
        /// <summary>
        /// SmsAll is 0xFF00, bits 8 to 15, so it covers each named SMS kind below; bits 12 and 13
        /// have no named kind but are still included.
        /// </summary>
        SmsAll = 0xFF << 8,
        OtherSms = 1 << 8,
        SubscriptionSms = 1 << 9,
        ApiSms = 1 << 10,
        TransactionSms = 1 << 11,
        DeliverySms = 1 << 14,
        SystemSms = 1 << 15,
        All = PushAll | SmsAll,

        // Names used by jalneLio.Domain.
        Undefined = None,
        PushNotificationsAll = PushAll,
        SmsNotificationsAll = SmsAll,
        SmsNotificationsOther = OtherSms,
        SmsNotificationsSubscription = SubscriptionSms,
        SmsNotificationsApi = ApiSms,
        SmsNotificationsTransactions = TransactionSms,
        SmsNotificationsDelivery = DeliverySms
    }
}
