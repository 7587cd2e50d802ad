/*
 * Builds a transaction that reverses a wallet refill made from an order. It copies the guest,
 * order, wallet and marketing campaign id from the refill and stores its amounts negated.
 */
namespace Quarimex.Pos.Domain.BO.Transaction
{
    using System;

    public class CancelRefillWalletFromOrderTransaction : CancelMoneyWalletTransaction<RefillWalletFromOrderTransaction>, IProductMoneyWalletTransaction
    {
        protected CancelRefillWalletFromOrderTransaction()
        {
        }

        public CancelRefillWalletFromOrderTransaction(
            RefillWalletFromOrderTransaction parentTransaction, decimal? balanceBefore, DateTimeOffset createdOn)
        {
            this.Guest = parentTransaction.Guest;
            this.OrderId = parentTransaction.OrderId;
            this.ParentTransaction = parentTransaction;
            this.Wallet = parentTransaction.Wallet;
            // A refill Sum of 200 becomes -200 here, and a null Count stays null.
            this.Sum = -parentTransaction.Sum;
            this.Count = -parentTransaction.Count;
            this.MarketingCampaignId = parentTransaction.MarketingCampaignId;
            this.BalanceBefore = balanceBefore;
            // No terminal group id is taken or set here, unlike the hold and payment cancels.
            this.CreatedOn = createdOn;
        }

        public virtual int? Count { get; set; }
    }
}
