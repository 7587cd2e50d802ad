using System.Collections.Generic;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Sends a push notification to the guest, as SendSmsAction sends an SMS.
    /// </summary>
    public class SendPushAction : BaseAction<SendPushActionSettings>, IAction
    {
        public bool ChangesOrderSum => false;

        public override bool SupportsSplitBill => true;

        public IEnumerable<BaseOperation> GetOperations(IGuestExtendedNotificationsContext context, OperationFactory factory)
        {
            var settings = InternalSettings.CurrentSettings;
            // Without a guest or a push template there is nothing to send.
            if (context.GuestId == null || string.IsNullOrEmpty(settings.PushText))
            {
                return NoOperations;
            }

            // The push text is rendered with the SMS renderer. A template that renders empty sends
            // nothing.
            var text = context.GetSmsText(settings.PushText);
            if (string.IsNullOrEmpty(text))
            {
                return NoOperations;
            }

            // PushOnly keeps this to a push. PushTtl is passed on unchanged.
            return new[] { factory.CreateSendWalletNotificationOperation(WalletNotificationType.PushOnly, text, settings.PushTtl) };
        }
    }
}
