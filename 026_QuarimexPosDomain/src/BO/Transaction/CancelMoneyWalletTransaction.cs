/*
 * Base for wallet transactions that cancel a parent transaction of type T.
 */
using jalneLio.Common.Domain.BO.DB;
using System;

namespace Quarimex.Pos.Domain.BO.Transaction {
    public abstract class CancelMoneyWalletTransaction<T> : MoneyWalletTransaction, ICancelTransaction<T>
        where T : MoneyWalletTransaction {
        public virtual T ParentTransaction { get; set; }

        /// <summary>
        /// Computed from ParentTransaction on every read, not stored separately in this class.
        /// </summary>
        public virtual Guid ParentTransactionId => this.ParentTransaction.Id;

        protected CancelMoneyWalletTransaction() {
        }
    }
}
