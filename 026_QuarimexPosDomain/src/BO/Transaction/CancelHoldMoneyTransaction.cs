/*
 * Reverses a HoldMoneyTransaction by recording its negation against the same guest, order and
 * wallet.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Transaction {
    /// <summary>
    /// Транзакция изменения баланса при откате захолдированных
    /// </summary>
    public class CancelHoldMoneyTransaction : CancelMoneyWalletTransaction<HoldMoneyTransaction>, IProductMoneyWalletTransaction {
        protected CancelHoldMoneyTransaction() {
        }

        /// <summary>
        /// Copies guest, order and wallet from the parent and negates Sum and Count. A hold of Sum
        /// 150 and Count 2 becomes -150 and -2, and a null Count stays null.
        /// </summary>
        public CancelHoldMoneyTransaction(HoldMoneyTransaction parentTransaction, DateTimeOffset createdOn) {
            ParentTransaction = parentTransaction;
            Guest = parentTransaction.Guest;
            OrderId = parentTransaction.OrderId;
            Wallet = parentTransaction.Wallet;
            Sum = -parentTransaction.Sum;
            Count = -parentTransaction.Count;
            CreatedOn = createdOn;
        }

        public virtual int? Count { get; set; }
    }
}
