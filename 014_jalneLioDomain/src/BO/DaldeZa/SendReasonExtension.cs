/*
 * Maps a notification send reason to the SMS wallet type whose sender name
 * LegalEntity.GetSenderName returns.
 */
using Loyalty.Common.Notifications;

namespace jalneLio.Domain.BO.DaldeZa
{
    public static class SendReasonExtension
    {
        public static LegalEntityWalletType GetWalletType(this Notifications.SendReason sendReason)
        {
            switch (sendReason)
            {
                case Notifications.SendReason.DeferredOrderConfirmed:
                    return LegalEntityWalletType.DeliverySms;
                case Notifications.SendReason.SmsSubscribe:
                    return LegalEntityWalletType.SubscriptionSms;
                // Every other reason, including any not listed here, falls to ServiceSms.
                default:
                    return LegalEntityWalletType.ServiceSms;
            }
        }
    }
}
