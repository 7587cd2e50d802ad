/*
 * Base for cancel transactions that hold a typed link to the wallet transaction they reverse.
 */
using System;

namespace Quarimex.Pos.Domain.BO.Transaction
{
    public abstract class CancelMoneyWalletTransaction<T> : MoneyWalletTransaction, ICancelTransaction<T>
        where T : MoneyWalletTransaction
    {
        public virtual T ParentTransaction { get; set; }
        /// <summary>
        /// Reads through ParentTransaction, so it throws when that link is null.
        /// </summary>
        public virtual Guid ParentTransactionId => this.ParentTransaction.Id;

        protected CancelMoneyWalletTransaction()
        {
        }
    }
}
