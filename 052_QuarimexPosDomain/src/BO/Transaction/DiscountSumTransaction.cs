namespace Quarimex.Pos.Domain.BO.Transaction
{
    using System;

    /// <summary>
    /// Represents a discount sum transaction. 
    /// </summary>
    public class DiscountSumTransaction : MoneyTransaction
    {
        /// <summary>
        /// Needed for NHibernate. Do not use.
        /// </summary>
        protected DiscountSumTransaction()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscountSumTransaction"/> class.
        /// </summary>
        /// <param name="guest">Guest.</param>
        /// <param name="createdOn">Transaction creation date.</param>
        /// <param name="orderId">Order id.</param>
        /// <param name="sum">Transaction sum.</param>
        /// <param name="marketingCampaignId">Id of marketing campaign that has fired this transaction.</param>
        /// <param name="actionId">Id of action in campaign that has fired this transaction.</param>
        /// <param name="terminalGroupId">Id of the terminal group.</param>
        public DiscountSumTransaction(
            DateTimeOffset createdOn,
            Guest guest,
            Guid orderId,
            decimal sum,
            Guid? marketingCampaignId,
            Guid? actionId,
            Guid? terminalGroupId)
            : base(orderId, createdOn, sum, terminalGroupId)
        {
            // OrderId is assigned again here, next to the value already passed to the base
            // constructor.
            this.Guest = guest;
            this.MarketingCampaignId = marketingCampaignId;
            this.ActionId = actionId;
            this.OrderId = orderId;
        }
    }
}
