/*
 * Adds the order item, quantity, comment and marketing campaign id to a discount on one product.
 * The log line puts the order item id after the base discount text. The constructor sets
 * MarketingCampaignId directly, so the campaign id is known before UpdateMarketingCampaignInfo is
 * ever called.
 */
using System;
using System.Text;
using jalneLio.Common;

namespace LoyaltyProgramEngine.Operations
{
    public abstract class AbstractProductDiscountOperation : AbstractBaseDiscountOperation
    {
        private string comment;
        private string orderItemIdString;

        protected AbstractProductDiscountOperation(Guid? orderItemId, string comment, Guid marketingCampaignId, decimal discountSum,
            decimal amount, Guid? guestId, Guid orderId, Guid actionId) : base(discountSum, guestId, orderId, actionId)
        {
            OrderItemId = orderItemId;
            this.comment = comment;
            MarketingCampaignId = marketingCampaignId;
            Amount = amount;
        }

        public Guid? OrderItemId { get; }

        public decimal Amount { get; }

        /// <summary>
        /// Overrides the base Comment with a field of its own, which the constructor fills.
        /// </summary>
        public override string Comment { get => comment; protected set => comment = value; }

        /// <summary>
        /// Cached on first read. A null OrderItemId gives an empty string, and that empty string is
        /// cached too.
        /// </summary>
        public string OrderItemIdString => orderItemIdString ?? (orderItemIdString = OrderItemId.ToString());

        public override StringBuilder AppendToStringBuilder(StringBuilder sb)
        {
            return base.AppendToStringBuilder(sb).Append(", orderItemId ").Append(OrderItemIdString);
        }
    }
}
