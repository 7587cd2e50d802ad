/*
 * Unconfirmed hold of money on a guest's wallet for an order, which GetConfirmed turns into a
 * HoldMoneyTransaction. The constructor fills the order, guest, wallet, sum, prior balance,
 * creation time and terminal group. The external id, count and descriptive fields are set
 * afterwards through properties. Confirmation keeps the same guest and Id, so the confirmed record
 * carries this record's identity.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Transaction
{
    public class HoldMoneyTransactionUnconfirmed: MoneyTransactionUnconfirmed, IPayFromBalanceTransaction, IWithExternalIdTransaction, IProductMoneyWalletTransaction
    {
        protected HoldMoneyTransactionUnconfirmed()
        {
        }

        public HoldMoneyTransactionUnconfirmed(Guid orderId, Guest guest, Wallet wallet, decimal sum, decimal balanceBefore, 
            DateTimeOffset createdOn, Guid? terminalGroupId) 
        {
            OrderId = orderId;
            Guest = guest;
            Wallet = wallet;
            Sum = sum;
            BalanceBefore = balanceBefore;
            CreatedOn = createdOn;
            TerminalGroupId = terminalGroupId;
        }

        public virtual Guid? ExternalTransactionId { get; set; }

        public virtual int? Count { get; set; }

        public virtual Wallet Wallet
        {
            get;
            set;
        }

        public virtual decimal BalanceBefore
        {
            get;
            set;
        }

        public override Transaction GetConfirmed(Guest guest)
        {
            // Guest ids are compared through null propagation. Two null guests pass. A null on one
            // side only, or two different ids, throws.
            if (Guest?.Id != guest?.Id)
            {
                throw new InvalidOperationException(
                    $"Guest cannot be changed from {Guest?.Id} to {guest?.Id} in pay from balance transaction");
            }

            // OrderId.Value throws InvalidOperationException when no order id was set. Copying Id
            // makes the confirmed transaction reuse this record's id.
            var holdMoneyTransaction = new HoldMoneyTransaction(
                Guest,
                OrderId.Value,
                CreatedOn,
                Sum, Wallet, TerminalGroupId, BalanceBefore)
            {
                Id = Id,
                Count = Count,
                MarketingCampaignId = MarketingCampaignId,
                Description = Description,
                ExternalTransactionId = ExternalTransactionId,
                LoyaltyProgramCode = LoyaltyProgramCode,
                Source = Source
            };
            return holdMoneyTransaction;
        }
    }
}
