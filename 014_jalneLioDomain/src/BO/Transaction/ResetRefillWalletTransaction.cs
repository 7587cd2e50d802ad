/*
 * Cancels a plain wallet refill, passing its parent RefillWalletTransaction and the balance before
 * to the generic cancel base.
 */
using System;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Transaction
{
    /// <summary>
    /// Транзакция отмены пополнения счета.
    /// </summary>
    public class ResetRefillWalletTransaction : CancelMoneyWalletTransaction<RefillWalletTransaction>
    {
        protected ResetRefillWalletTransaction() { }

        public ResetRefillWalletTransaction(RefillWalletTransaction parent, decimal balanceBefore, DateTimeOffset? createdOn = null)
            : base(parent, balanceBefore, createdOn)
        {
        }

        public override TransactionType TransactionType => TransactionType.ResetRefillWallet;
    }
}
