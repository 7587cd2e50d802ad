/*
 * Reverses a PayFromBalanceTransaction by recording its negation.
 */
using System;

namespace Quarimex.Pos.Domain.BO.Transaction {
    public class CancelPayFromBalanceTransaction : CancelMoneyWalletTransaction<PayFromBalanceTransaction>, IProductMoneyWalletTransaction {
        protected CancelPayFromBalanceTransaction() {
        }

        /// <summary>
        /// Copies guest, certificate, order and wallet from the parent and negates Sum and Count:
        /// Sum 80 becomes -80, and a null Count stays null. BalanceBefore and createdOn come from
        /// the caller.
        /// </summary>
        public CancelPayFromBalanceTransaction(PayFromBalanceTransaction parentTransaction, decimal? balanceBefore, DateTimeOffset createdOn) {
            ParentTransaction = parentTransaction;
            Guest = parentTransaction.Guest;
            CertificateId = parentTransaction.CertificateId;
            OrderId = parentTransaction.OrderId;
            Wallet = parentTransaction.Wallet;
            Sum = -parentTransaction.Sum;
            Count = -parentTransaction.Count;
            BalanceBefore = balanceBefore;
            CreatedOn = createdOn;
        }

        public virtual int? Count { get; set; }
    }
}
