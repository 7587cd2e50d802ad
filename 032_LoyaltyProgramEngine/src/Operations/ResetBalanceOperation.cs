/*
 * Operation that resets a guest's wallet balance. It carries the reset timing, as days before the
 * reset and the hour of the reset, and passes its notification and webhook settings to
 * BaseOperationWithNotifications.
 */
using System;
using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Operations
{
    /// <summary>
    /// Операция, которая сбрасывает баланс когда у гостя истекает регистрация в профсоюзе.
    /// </summary>
    public sealed class ResetBalanceOperation : BaseOperationWithNotifications
    {
        /// <summary>
        /// Every value is stored as given. Neither the day count nor the hour is range-checked
        /// here.
        /// </summary>
        public ResetBalanceOperation (
            int daysBeforeReset, 
            int hourOfReset, 
            Guid walletId, 
            Guid guestId, 
            Guid actionId, 
            bool sendCustomNotification, 
            WalletNotificationType walletNotificationType, 
            string walletNotificationText,
            bool sendCustomWebHook,
            string webHookText,
            Guid? webHookEndpointId) 
            : base(actionId, sendCustomNotification, walletNotificationType, walletNotificationText, sendCustomWebHook, webHookText, webHookEndpointId)
        {
            DaysBeforeReset = daysBeforeReset;
            HourOfReset = hourOfReset;
            WalletId = walletId;
            GuestId = guestId;
        }

        /// <summary>
        /// Fixed code for this operation, whatever the notification settings are.
        /// </summary>
        public override string Code => "ResetBalance";

        public Guid WalletId { get; }
        public Guid GuestId { get; }
        public int HourOfReset { get; }
        public int DaysBeforeReset { get; }
    }
}
