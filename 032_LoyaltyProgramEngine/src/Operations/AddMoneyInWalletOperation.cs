/*
 * Describes a top-up of a guest's wallet by a sum. A flag can clear the wallet before the refill.
 * The wallet notification and webhook settings are passed on to BaseOperationWithNotifications.
 * The log line adds the sum, the wallet's program name and id, and its refill type.
 */
using System;
using System.Text;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.WalletOperations;
using jalneLio.Common;
using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Operations
{
    public sealed class AddMoneyInWalletOperation : BaseOperationWithNotifications, ICustomSmsOperation
    {
        public AddMoneyInWalletOperation(decimal sum, Guid guestId, Guid actionId, bool nullifyBeforeRefill,
            WalletInfo wallet, bool sendCustomNotification, WalletNotificationType walletNotificationType, string walletNotificationText, bool sendCustomWebHooks, string webHookText, Guid? webHookEndpointId)
            : base(actionId, sendCustomNotification, walletNotificationType, walletNotificationText, sendCustomWebHooks, webHookText, webHookEndpointId)
        {
            Sum = sum;
            GuestId = guestId;
            Wallet = wallet;
            NullifyBeforeRefill = nullifyBeforeRefill;
        }

        public override string Code => "AddMoneyInWallet";

        public decimal Sum { get; }

        public WalletInfo Wallet { get; }

        public Guid GuestId { get; }

        public bool NullifyBeforeRefill { get; }

        public override StringBuilder AppendToStringBuilder(StringBuilder sb)
        {
            // Wallet must be non-null here, because its ProgramName, IdString and RefillType are
            // read directly.
            return base.AppendToStringBuilder(sb).Append(Sum.ToString("N"), ",wallet ", Wallet.ProgramName, "(", Wallet.IdString, "), refillType ", Wallet.RefillType.ToName());
        }
    }
}
