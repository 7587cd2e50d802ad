/*
 * Builds a transaction that reverses a hold. It copies the guest, order and wallet from the held
 * transaction and stores its amounts negated.
 */
namespace Quarimex.Pos.Domain.BO.Transaction
{
    using System;

    public class CancelHoldMoneyTransaction : CancelMoneyWalletTransaction<HoldMoneyTransaction>, IProductMoneyWalletTransaction
    {
        protected CancelHoldMoneyTransaction()
        {
        }

        public CancelHoldMoneyTransaction(
            HoldMoneyTransaction parentTransaction, decimal? balanceBefore, DateTimeOffset createdOn, Guid terminalGroupId)
        {
            this.ParentTransaction = parentTransaction;
            this.Guest = parentTransaction.Guest;
            this.OrderId = parentTransaction.OrderId;
            this.Wallet = parentTransaction.Wallet;
            // Negating Sum and Count makes the cancel offset the hold, so a Sum of 150 becomes
            // -150. A null Count stays null under lifted negation.
            this.Sum = -parentTransaction.Sum;
            this.Count = -parentTransaction.Count;
            this.BalanceBefore = balanceBefore;
            this.CreatedOn = createdOn;
            this.TerminalGroupId = terminalGroupId;
        }

        public virtual int? Count { get; set; }
    }
}
