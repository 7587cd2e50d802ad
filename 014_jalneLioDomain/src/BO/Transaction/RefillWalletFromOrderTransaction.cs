/*
 * Credits a wallet from an order. Besides the base data, it carries the marketing campaign, wallet
 * notification settings, an optional custom push (text and endpoint) and an optional unit count.
 * The count decides the balance contribution on integer wallets. When no count is given, the sum
 * is used, so an integer wallet can still be credited.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.JalneLioOperations;
using jalneLio.Domain.DAL.Counter;

namespace jalneLio.Domain.BO.Transaction
{
    /// <summary>
    /// Транзакция пополнения счета из заказа.
    /// </summary>
    public class RefillWalletFromOrderTransaction : MoneyWalletTransaction, IPosBalanceModifyingTransaction, IAffectCountersTransactionInfo,
        IIntegerTransaction
    {
        /// <summary>
        /// balanceBefore may be null here; the notification type defaults to 0 and the push fields
        /// to off or empty.
        /// </summary>
        public RefillWalletFromOrderTransaction(JalneLioOrder order,
            SpecificLoginInfo sli, Guid walletId, Guid? marketingCampaignId,
            decimal sum, int? count, decimal? balanceBefore, DateTimeOffset? createdOn = null,
            WalletNotificationType walletNotificationType = 0, string walletNotificationText = null,
            bool sendCustomPush = false, string pushText = null, Guid? pushEndpointId = null, Guid? terminalGroupId = null)
            : base(sli, walletId, sum, balanceBefore, createdOn, terminalGroupId)
        {
            Order = order;
            MarketingCampaignId = marketingCampaignId;
            WalletNotificationType = walletNotificationType;
            WalletNotificationText = walletNotificationText;
            SendCustomPush = sendCustomPush;
            PushText = pushText;
            PushEndpointId = pushEndpointId;
            Count = count;
        }

        protected RefillWalletFromOrderTransaction()
        {
        }

        /// <summary>
        /// Set only by the constructor or from this class and its subclasses.
        /// </summary>
        public virtual int? Count { get; protected set; }

        public virtual decimal? PosBalanceBefore { get; set; }

        public override TransactionType TransactionType => TransactionType.RefillWalletFromOrder;

        [CompanyExportIgnore]
        Guid? IAffectCountersTransactionInfo.WalletId => WalletId;

        /// <summary>
        /// Example on an integer wallet: Sum 200 with Count 2 gives 2, and Sum 200 with no Count
        /// gives 200; a money wallet always gives 200.
        /// </summary>
        public override decimal GetBalanceContribution(UserWallet userWallet)
        {
            if (!userWallet.Wallet.IsInteger) return Sum;

            if (!Count.HasValue) return Sum;

            return Count.GetValueOrDefault();
        }
    }
}
