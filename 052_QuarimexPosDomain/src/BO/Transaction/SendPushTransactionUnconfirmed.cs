/*
 * Unconfirmed push message to a guest. Its endpoint, text and expiry are filled through setters
 * before GetConfirmed turns it into a SendPushTransaction. Confirmation carries over the Id,
 * order, campaign, description, program code and source.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Transaction
{
    public class SendPushTransactionUnconfirmed : TransactionUnconfirmed
    {

        public virtual Guid? PushEndpointId { get; set; }
        public virtual string PushText { get; set; }
        public virtual DateTimeOffset PushDieTime { get; set; }
        public override Guest Guest { get; set; }

        public SendPushTransactionUnconfirmed()
        {

        }

        public SendPushTransactionUnconfirmed(Guid? terminalGroupId)
        {
            TerminalGroupId = terminalGroupId;
        }

        public override Transaction GetConfirmed(Guest guest)
        {
            // Null guests on both sides pass. A null on one side only, or two different ids,
            // throws InvalidOperationException.
            if (Guest?.Id != guest?.Id)
                throw new InvalidOperationException(
                    $"Guest cannot be changed from {Guest?.Id} to {guest?.Id} in send Push transaction for pay from balance action.");

            // PushEndpointId becomes the confirmed SubscriptionId. OrderId is copied as a nullable
            // value, so unlike the wallet types a push with no order confirms without error.
            var sendPushTransaction = new SendPushTransaction(Guest, PushEndpointId, PushText, PushDieTime, CreatedOn, TerminalGroupId)
            {
                Id = Id,
                Guest = Guest,
                MarketingCampaignId = MarketingCampaignId,
                Description = Description,
                LoyaltyProgramCode = LoyaltyProgramCode,
                Source = Source,
                OrderId = OrderId

            };

            return sendPushTransaction;
        }

    }
}
