/*
 * Unconfirmed wallet notification to a guest that GetConfirmed turns into a
 * SendWalletNotificationTransaction. The constructor sets the guest, notification type, expiry and
 * terminal group. SmsText is assigned through its setter before confirmation. Confirmation keeps
 * the Id, order, campaign, description, program code and source, so the confirmed record has the
 * same identity.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace Quarimex.Pos.Domain.BO.Transaction
{
    public class SendWalletNotificationTransactionUnconfirmed : TransactionUnconfirmed
    {

        public virtual WalletNotificationType WalletNotificationType { get; set; }

        public virtual string SmsText { get; set; }

        public virtual DateTimeOffset SmsDieTime { get; set; }

        public override Guest Guest { get; set; }

        public SendWalletNotificationTransactionUnconfirmed()
        {

        }

        public SendWalletNotificationTransactionUnconfirmed(Guest guest, WalletNotificationType walletNotificationType, DateTimeOffset smsDieTime, Guid? terminalGroupId)
        {
            Guest = guest;
            WalletNotificationType = walletNotificationType;
            SmsDieTime = smsDieTime;
            TerminalGroupId = terminalGroupId;
        }

        public override Transaction GetConfirmed(Guest guest)
        {
            // Two null guests pass. A null on one side or two different ids throw, so the
            // notification cannot be confirmed for another guest.
            if (Guest?.Id != guest?.Id)
                throw new InvalidOperationException(
                    $"Guest cannot be changed from {Guest?.Id} to {guest?.Id} in send sms transaction for pay from balance action.");

            // The type, text and expiry go to the constructor. OrderId is copied as a nullable
            // value, so a notification with no order confirms without error.
            var sendSmsTransaction = new SendWalletNotificationTransaction(Guest, WalletNotificationType, SmsText, SmsDieTime, CreatedOn, TerminalGroupId)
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
