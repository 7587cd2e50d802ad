/*
 * Holds the discount sum, guest and order for a discount created by a campaign action. The sum can
 * be corrected later, but never to below zero. The log line is built in two steps: the subclass
 * writes its own text through AppendLogText, then this class appends the campaign name, the action
 * id and the guest.
 */
using System;
using System.Text;
using LoyaltyProgramEngine.Exceptions;
using jalneLio.Common;

namespace LoyaltyProgramEngine.Operations
{
    public abstract class AbstractBaseDiscountOperation : BaseActionOperation, IDiscountOperation, IMarketingCampaignOperation
    {
        /// <summary>
        /// Cache for GuestIdStringOrAnonymous; it is filled on first read.
        /// </summary>
        private string guestIdStringOrAnonymous;
        protected AbstractBaseDiscountOperation(decimal discountSum, Guid? guestId, Guid orderId, Guid actionId) : base(actionId)
        {
            DiscountSum = discountSum;
            GuestId = guestId;
            OrderId = orderId;
        }

        public decimal DiscountSum { get; protected set; }

        public Guid? GuestId { get; }

        public Guid OrderId { get; private set; }

        /// <summary>
        /// Computed once and then reused, which is consistent because GuestId is get-only. A null
        /// guest gives "anonymous guest".
        /// </summary>
        public string GuestIdStringOrAnonymous => guestIdStringOrAnonymous ??
                                                  (guestIdStringOrAnonymous = GuestId?.ToString() ?? "anonymous guest");

        public void CorrectDiscount(decimal correctiveSum)
        {
            // For example, a sum of 10 with a correction of -15 gives -5, which throws; a
            // correction of -10 leaves 0, which is allowed.
            if (correctiveSum + DiscountSum < decimal.Zero)
                throw new LoyaltyProgramEngineException(
                    "Incorrect corrective sum for discount operation: corrective {0}, discount sum {1}.", correctiveSum,
                    DiscountSum);
            DiscountSum += correctiveSum;
        }

        public override StringBuilder AppendToStringBuilder(StringBuilder sb)
        {
            return AppendLogText(sb).Append(" (", MarketingCampaignName, " - ", ActionIdString, "), to ", GuestIdStringOrAnonymous);
        }

        protected abstract StringBuilder AppendLogText(StringBuilder sb);
    }
}
