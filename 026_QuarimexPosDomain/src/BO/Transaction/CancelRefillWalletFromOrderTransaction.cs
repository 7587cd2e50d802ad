/*
 * Reverses a refill made from an order by recording its negation.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Transaction {
    /// <summary>
    /// Транзакция отката пополнения баланса
    /// </summary>
    public class CancelRefillWalletFromOrderTransaction : CancelMoneyWalletTransaction<RefillWalletFromOrderTransaction>, IProductMoneyWalletTransaction {
        protected CancelRefillWalletFromOrderTransaction() {
        }

        /// <summary>
        /// Copies guest, order, wallet and MarketingCampaignId from the parent, so the reversal
        /// points to the same campaign. It negates Sum and Count, so a refill of 200 becomes -200.
        /// BalanceBefore and createdOn come from the caller.
        /// </summary>
        public CancelRefillWalletFromOrderTransaction(RefillWalletFromOrderTransaction parentTransaction, decimal? balanceBefore, DateTimeOffset createdOn) {
            ParentTransaction = parentTransaction;
            Guest = parentTransaction.Guest;
            OrderId = parentTransaction.OrderId;
            Wallet = parentTransaction.Wallet;
            Sum = -parentTransaction.Sum;
            Count = -parentTransaction.Count;
            MarketingCampaignId = parentTransaction.MarketingCampaignId;
            BalanceBefore = balanceBefore;
            CreatedOn = createdOn;
        }

        public virtual int? Count { get; set; }
    }
}
