/*
 * Unconfirmed payment from a guest's wallet balance, which GetConfirmed turns into a
 * PayFromBalanceTransaction. The constructor fills the order, guest, certificate, wallet, sum,
 * prior balance, time and terminal group. The notification settings and external id are set
 * through properties before confirmation. GetConfirmed copies all of these onto the new object and
 * keeps the same Id.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Transaction
{
    public class PayFromBalanceTransactionUnconfirmed: MoneyWalletTransactionUnconfirmed, IWithExternalIdTransaction, IProductMoneyWalletTransaction, IPayFromBalanceTransaction
    {

        protected PayFromBalanceTransactionUnconfirmed()
        {
        }

        public PayFromBalanceTransactionUnconfirmed(Guid orderId, Guest guest, 
            Guid? certificateId, Wallet wallet, decimal sum, decimal? balanceBefore, 
            DateTimeOffset createdOn, Guid? terminalGroupId)
        {
            OrderId = orderId;
            Guest = guest;
            CertificateId = certificateId;
            Wallet = wallet;
            Sum = sum;
            BalanceBefore = balanceBefore;
            CreatedOn = createdOn;
            TerminalGroupId = terminalGroupId;
        }

        public virtual Guid? ExternalTransactionId { get; set; }
        public virtual int? Count { get; set; }

        public override Transaction GetConfirmed(Guest guest)
        {
            // Two null guests, or two equal ids, pass. A null on one side or two different ids
            // throw, so confirmation cannot move the payment to another guest.
            if (Guest?.Id != guest?.Id)
                throw new InvalidOperationException(
                    $"Guest cannot be changed from {Guest?.Id} to {guest?.Id} in pay from balance transaction");

            // OrderId.Value throws when no order id is set. WalletNotificationText lands in
            // SmsText. The non-nullable WalletNotificationType converts implicitly into the
            // confirmed side's nullable property.
            var productPayTransaction = new PayFromBalanceTransaction(
                Guest,
                OrderId.Value,
                CreatedOn,
                Wallet,
                Sum,
                BalanceBefore,
                TerminalGroupId)
            {
                Id = Id,
                CertificateId = CertificateId,
                Count = Count,
                MarketingCampaignId = MarketingCampaignId,
                Description = Description,
                ExternalTransactionId = ExternalTransactionId,
                LoyaltyProgramCode = LoyaltyProgramCode,
                Source = Source,
                WalletNotificationType = WalletNotificationType, 
                SmsText = WalletNotificationText,
                SendCustomPush = SendCustomPush, 
                PushText = PushText, 
                PushEndpointId = PushEndpointId
            };
            return productPayTransaction;
        }
    }
}
