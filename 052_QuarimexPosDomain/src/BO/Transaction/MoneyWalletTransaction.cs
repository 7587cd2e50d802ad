/*
 * Abstract base for money transactions tied to a guest's wallet. It adds the wallet, the balance
 * before the operation, and the SMS and push notification settings. The two constructors differ
 * only in whether an order id is passed on to MoneyTransaction, and both store the guest, wallet
 * and balance.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace Quarimex.Pos.Domain.BO.Transaction
{
    public abstract class MoneyWalletTransaction: MoneyTransaction
    {
        protected MoneyWalletTransaction()
        {

        }

        protected MoneyWalletTransaction(Guest guest, Guid orderId, DateTimeOffset createdOn, decimal sum,
            decimal? balanceBefore, Wallet wallet, Guid? terminalGroupId ) : base(orderId, createdOn, sum, terminalGroupId)
        {
            BalanceBefore = balanceBefore;
            Wallet = wallet;
            Guest = guest;
        }

        protected MoneyWalletTransaction(Guest guest, DateTimeOffset createdOn, decimal sum,
            decimal? balanceBefore, Wallet wallet, Guid? terminalGroupId) : base(createdOn, sum, terminalGroupId)
        {
            BalanceBefore = balanceBefore;
            Wallet = wallet;
            Guest = guest;
        }

        public virtual Wallet Wallet
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so a transaction can be recorded without a known prior balance, as
        /// WelcomeBonusTransaction does by passing null.
        /// </summary>
        public virtual decimal? BalanceBefore
        {
            get;
            set;
        }

        public virtual bool SendCustomSms { get; set; }
        /// <summary>
        /// Nullable here, unlike on the unconfirmed side, so a confirmed transaction can be stored
        /// with no notification type set.
        /// </summary>
        public virtual WalletNotificationType? WalletNotificationType { get; set; }
        public virtual string SmsText { get; set; }
        public virtual bool SendCustomPush { get; set; }
        public virtual string PushText { get; set; }
        public virtual Guid? PushEndpointId { get; set; }
    }
}
