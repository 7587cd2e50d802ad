/*
 * Abstract unconfirmed counterpart of MoneyWalletTransaction, holding the wallet, prior balance
 * and notification settings until a subclass's GetConfirmed copies them across.
 */
using System;
using jalneLio.Common.Enums;

namespace Quarimex.Pos.Domain.BO.Transaction
{
    public abstract class MoneyWalletTransactionUnconfirmed: MoneyTransactionUnconfirmed
    {
        public virtual Wallet Wallet
        {
            get;
            set;
        }

        public virtual decimal? BalanceBefore
        {
            get;
            set;
        }

        public virtual WalletNotificationType WalletNotificationType { get; set; }
        /// <summary>
        /// PayFromBalanceTransactionUnconfirmed copies this text into SmsText on the confirmed
        /// transaction.
        /// </summary>
        public virtual string WalletNotificationText { get; set; }
        public virtual bool SendCustomPush { get; set; }
        public virtual string PushText { get; set; }
        public virtual Guid? PushEndpointId { get; set; }

        protected MoneyWalletTransactionUnconfirmed()
        {
        }
    }
}
