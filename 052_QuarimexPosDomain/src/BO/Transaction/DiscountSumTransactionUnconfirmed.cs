namespace Quarimex.Pos.Domain.BO.Transaction
{
    using System;

    using global::jalneLio.Common.Domain.BO.DB;

    /// <summary>
    /// Allows to compute amount of discounts during order processing to log this amount in Discount transaction.
    /// This class is used to track marketing campaign actions with balance and/or bonus application type.
    /// </summary>
    public class DiscountSumTransactionUnconfirmed : TransactionUnconfirmed
    {
        /// <summary>
        /// Needed for NHibernate. Do not use.
        /// </summary>
        protected DiscountSumTransactionUnconfirmed()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscountSumTransactionUnconfirmed"/> class.
        /// </summary>
        /// <param name="createdOn">Transaction creation date.</param>
        /// <param name="guest">Guest.</param>
        /// <param name="order">Order that was read.</param>
        /// <param name="sum">Transaction sum.</param>
        /// <param name="marketingCampaignId">Id of marketing campaign that has fired this transaction.</param>
        /// <param name="actionId">Id of action in campaign that has fired this transaction.</param>
        public DiscountSumTransactionUnconfirmed(
            DateTimeOffset createdOn, Guest guest, PosOrder order, decimal sum, Guid marketingCampaignId, Guid actionId)
        {
            // This records a discount while the order is still being processed. It becomes a
            // DiscountSumTransaction only through GetConfirmed.
            this.CreatedOn = createdOn;
            this.Guest = guest;
            this.OrderId = order.Id;
            this.Sum = sum;
            this.MarketingCampaignId = marketingCampaignId;
            this.ActionId = actionId;
            // The terminal group comes from the order, so the confirmed transaction keeps it.
            this.TerminalGroupId = order.TerminalGroupId;
        }

        /// <summary>
        /// Gets or sets the sum of the transaction.
        /// </summary>
        public virtual decimal Sum { get; set; }

        /// <summary>
        /// Creates a <see cref="Transaction" /> instance from the confirmed information.
        /// </summary>
        /// <returns>The <see cref="Transaction" /> instance based on the information in the instance of the
        /// current class.
        /// </returns>
        public override Transaction GetConfirmed(Guest guest)
        {
            // The guest passed in is used instead of the stored one. OrderId.Value throws if
            // OrderId is null, but the public constructor always sets it. Id, Description,
            // LoyaltyProgramCode and Source are carried over, as in the other unconfirmed
            // transactions.
            return new DiscountSumTransaction(
                this.CreatedOn,
                guest,
                this.OrderId.Value,
                this.Sum,
                this.MarketingCampaignId,
                this.ActionId,
                this.TerminalGroupId)
            {
                Id = this.Id,
                Description = this.Description,
                LoyaltyProgramCode = this.LoyaltyProgramCode,
                Source = this.Source
            };
        }
    }
}
