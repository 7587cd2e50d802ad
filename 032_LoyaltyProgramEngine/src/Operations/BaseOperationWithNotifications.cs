/*
 * Stores the wallet notification and webhook settings for operations that can send custom
 * messages. Everything is fixed at construction. Only the resolved notification type is kept; the
 * send flag itself is not stored.
 */
using System;
using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Operations
{
    public abstract class BaseOperationWithNotifications : BaseOperation
    {
        protected BaseOperationWithNotifications(Guid actionId, bool sendCustomNotification, WalletNotificationType walletNotificationType, string walletNotificationText, bool sendCustomPush, string webHookText, Guid? webHookEndpointId)
            : base(actionId)
        {
            // EvalWithFlag combines the requested type with sendCustomNotification. The stored
            // type therefore already reflects whether a custom notification was asked for.
            WalletNotificationType = walletNotificationType.EvalWithFlag(sendCustomNotification);
            WalletNotificationText = walletNotificationText;
            // The sendCustomPush argument is stored as SendCustomWebHook.
            // AddMoneyInWalletOperation passes its sendCustomWebHooks flag here.
            SendCustomWebHook = sendCustomPush;
            WebHookText = webHookText;
            WebHookEndpointId = webHookEndpointId;
        }

        public WalletNotificationType WalletNotificationType { get; }

        public string WalletNotificationText { get; }

        public bool SendCustomWebHook { get; }

        public string WebHookText { get; }

        public Guid? WebHookEndpointId { get; }
    }
}
