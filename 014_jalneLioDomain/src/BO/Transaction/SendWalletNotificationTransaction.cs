/*
 * Holds the notification type, SMS text and expiry for a wallet operation message; the only
 * constructor is protected and sets nothing.
 */
using System;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Transaction
{
    /// <summary>
    /// Транзакция отправки SMS и/или Push уведомления об операции по кошелькам.
    /// </summary>
    public class SendWalletNotificationTransaction : Transaction
    {
        protected SendWalletNotificationTransaction() { }

        public virtual WalletNotificationType WalletNotificationType { get; set; }

        public virtual string SmsText { get; set; }

        public virtual DateTimeOffset SmsDieTime { get; protected set; }

        public override SpecificLoginInfo SpecificLoginInfo { get; set; }

        public override TransactionType TransactionType => TransactionType.SendWalletNotification;
    }
}
