/*
 * Cancels an automatic refill. All of its amounts and links come from the parent transaction
 * through the generic cancel base class; the parent's type is fixed as
 * AutomaticRefillWalletTransaction.
 */
using System;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Transaction
{
    /// <summary>
    /// Транзакция возврата автоматического пополнения в программе лояльности.
    /// </summary>
    public class ResetAutomaticRefillWalletTransaction : CancelMoneyWalletTransaction<AutomaticRefillWalletTransaction>
    {
        protected ResetAutomaticRefillWalletTransaction() { }

        public ResetAutomaticRefillWalletTransaction(AutomaticRefillWalletTransaction parent, decimal balanceBefore, DateTimeOffset? createdOn = null)
            : base(parent, balanceBefore, createdOn)
        {
        }

        public override TransactionType TransactionType => TransactionType.ResetAutomaticRefillWallet;
    }
}
