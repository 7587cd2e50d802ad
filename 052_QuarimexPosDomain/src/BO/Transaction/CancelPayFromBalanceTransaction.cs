/*
 * Builds a transaction that reverses a balance payment. It copies the guest, certificate, order
 * and wallet from the payment and stores its amounts negated.
 */
namespace Quarimex.Pos.Domain.BO.Transaction
{
    using System;

    public class CancelPayFromBalanceTransaction : CancelMoneyWalletTransaction<PayFromBalanceTransaction>, IProductMoneyWalletTransaction
    {
        protected CancelPayFromBalanceTransaction()
        {
        }

        public CancelPayFromBalanceTransaction(
            PayFromBalanceTransaction parentTransaction, decimal? balanceBefore, DateTimeOffset createdOn, Guid terminalGroupId)
        {
            this.ParentTransaction = parentTransaction;
            this.Guest = parentTransaction.Guest;
            this.CertificateId = parentTransaction.CertificateId;
            this.OrderId = parentTransaction.OrderId;
            this.Wallet = parentTransaction.Wallet;
            // Negating Sum and Count offsets the payment, so a Sum of 80 becomes -80, and a null
            // Count stays null. balanceBefore and terminalGroupId come from the caller, not the
            // parent.
            this.Sum = -parentTransaction.Sum;
            this.Count = -parentTransaction.Count;
            this.BalanceBefore = balanceBefore;
            this.CreatedOn = createdOn;
            this.TerminalGroupId = terminalGroupId;
        }

        public virtual int? Count { get; set; }
    }
}
