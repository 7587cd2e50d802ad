/*
 * Builds optional outgoing operations for custom actions. Each extension method checks that the
 * settings hold a template text, asks the context's print service to render the final text, and
 * returns null if either text is empty, so callers can skip sending. The factory creates the
 * operation only when both texts are non-empty, always with a default time-to-live.
 */
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions
{
	internal static class ActionHelper
	{
		public static SendWalletNotificationOperation GetSendCustomNotificationOperation(this ICustomSmsAction action, IOrderActionContext context, 
			OperationFactory factory, ISendNotificationSettings sendNotificationSettings, BaseOperation operation)
		{
			// The settings text here only gates the send; the text actually sent comes from the
			// print service below.
			if (string.IsNullOrEmpty(sendNotificationSettings.Notifications?.Text))
			{
				return null;
			}
			var walletNotificationText = context.LoyaltyEnginePrintService.GetSmsText(
				context,
				action,
				operation
			);

			if (string.IsNullOrEmpty(walletNotificationText))
			{
				return null;
			}

			// Notifications cannot be null here, because the first check returns when
			// Notifications is null.
			return factory.CreateSendWalletNotificationOperation(
				walletNotificationType: sendNotificationSettings.Notifications.WalletNotificationType,
				smsText: walletNotificationText, smsTtl: default);
		}
		
		/// <summary>
		/// Same gating as the notification variant, on the webhook text. The payload goes to the
		/// action's own SubscriptionId.
		/// </summary>
		public static SendWebHookOperation GetSendCustomWebHookOperation(this ICustomWebHookAction action, IOrderActionContext context, 
			OperationFactory factory, ISendNotificationSettings sendNotificationSettings, BaseOperation operation)
		{
			if (string.IsNullOrEmpty(sendNotificationSettings.Push?.Text))
			{
				return null;
			}
			var webHookText = context.LoyaltyEnginePrintService.GetWebHookText(
				context,
				action,
				operation
			);

			if (string.IsNullOrEmpty(webHookText))
			{
				return null;
			}

			return factory.CreateSendWebHookOperation(
				subscriptionId: action.SubscriptionId,
				webHookText: webHookText, webHookTtl: default);
		}
	}
}
