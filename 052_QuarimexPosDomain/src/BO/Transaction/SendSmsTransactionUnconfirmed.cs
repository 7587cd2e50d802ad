/*
 * Unconfirmed SMS to a guest that GetConfirmed turns into a SendSmsTransaction. Confirmation
 * copies the text, expiry, time, terminal group, Id, order, campaign, description, program code
 * and source. The constructor sets the guest, expiry and terminal group, and SmsText is assigned
 * through its setter.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Transaction
{
    [Obsolete("Kept for back compatibility")]
    public class SendSmsTransactionUnconfirmed : TransactionUnconfirmed
    {

        public virtual string SmsText { get; set; }

        public virtual DateTimeOffset SmsDieTime { get; set; }

        public override Guest Guest { get; set; }

        public SendSmsTransactionUnconfirmed()
        {

        }

        public SendSmsTransactionUnconfirmed(Guest guest, DateTimeOffset smsDieTime, Guid? terminalGroupId)
        {
            Guest = guest;
            SmsDieTime = smsDieTime;
            TerminalGroupId = terminalGroupId;
        }

        public override Transaction GetConfirmed(Guest guest)
        {
            // Guest ids are compared through null propagation. Two nulls pass, while one null or
            // two different ids throw InvalidOperationException, so the SMS stays with its guest.
            if (Guest?.Id != guest?.Id)
                throw new InvalidOperationException(
                    $"Guest cannot be changed from {Guest?.Id} to {guest?.Id} in send sms transaction for pay from balance action.");

            // OrderId is copied as a nullable value, so an SMS with no order confirms without
            // error. Copying Id makes the confirmed record reuse this one's id.
            var sendSmsTransaction = new SendSmsTransaction(Guest, SmsText, SmsDieTime, CreatedOn, TerminalGroupId)
                                         {
                                             Id = Id,
                                             Guest = Guest,
                                             MarketingCampaignId = MarketingCampaignId,
                                             Description = Description,
                                             LoyaltyProgramCode = LoyaltyProgramCode,
                                             Source = Source,
                                             OrderId = OrderId
                                         };

            return sendSmsTransaction;
        }
     
    }
}
