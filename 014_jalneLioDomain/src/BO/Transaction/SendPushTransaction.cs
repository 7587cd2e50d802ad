/*
 * Queues a push notification to the guest subscription that changed, with text and an expiry time
 * handled by the notification base.
 */
using System;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Transaction
{
    /// <summary>
    /// Транзакция отправки пуш-уведомления.
    /// </summary>
    public class SendPushTransaction : NotificationTransaction
    {
        protected SendPushTransaction() { }

        /// <summary>
        /// The company is read from specificLoginInfo before it is stored, so that argument must be
        /// non-null.
        /// </summary>
        public SendPushTransaction(SpecificLoginInfo specificLoginInfo, GuestChangedSubscription subscription, string text, DateTimeOffset dieTime,
            Guid? terminalGroupId = null)
            : base(specificLoginInfo.Company, text, dieTime, terminalGroupId)
        {
            Subscription = subscription;
            SpecificLoginInfo = specificLoginInfo;
        }

        public virtual GuestChangedSubscription Subscription { get; set; }

        public override TransactionType TransactionType => TransactionType.SendPush;

        /// <summary>
        /// Overridden as a plain auto-property, so it does not reuse the base storage.
        /// </summary>
        public override SpecificLoginInfo SpecificLoginInfo { get; set; }
    }
}
